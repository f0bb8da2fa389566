// Stand-in for the CAD host's API: the edition of the host program.
namespace Inventor
{
    public enum SoftwareProductEditionEnum
    {
        kOEMBuildProductEdition,
        kReadOnlyModeEdition,
        kProfessionalProductEdition,
    }
}
