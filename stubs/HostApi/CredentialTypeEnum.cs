// Stand-in for the CAD host's API: the kind of credentials handed to a translator.
namespace Inventor
{
    public enum CredentialTypeEnum
    {
        kOAuth2,
    }
}
