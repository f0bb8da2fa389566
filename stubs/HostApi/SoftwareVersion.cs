// Stand-in for the CAD host's API: the running host's version.
namespace Inventor
{
    public interface SoftwareVersion
    {
        string DisplayVersion { get; }
        string DisplayName { get; }
        int Major { get; }
        int Minor { get; }
        SoftwareProductEditionEnum ProductEdition { get; }
    }
}
