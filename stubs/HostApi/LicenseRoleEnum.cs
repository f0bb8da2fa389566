// Stand-in for the CAD host's API: the role a licence is asked for.
namespace Inventor
{
    public enum LicenseRoleEnum
    {
        kCommercialUserRole,
    }
}
