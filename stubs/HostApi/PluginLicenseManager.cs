// Stand-in for the CAD host's API: the licence of a plug-in, as the host's licence service answers it.
namespace Inventor
{
    public interface PluginLicenseManager
    {
        bool IsAuthorized { get; }
    }
}
