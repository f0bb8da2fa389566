// Stand-in for the CAD host's API: the answer of a licence or subscription query.
namespace Inventor
{
    public enum StatusEnum
    {
        kAuthorizedStatus,
        kNotAuthorizedStatus,
    }
}
