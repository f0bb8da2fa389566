// Stand-in for the CAD host's API: no licence service runs here, so no plug-in is ever authorized.
namespace Inventor
{
    public class PluginLicenseManagerObject : PluginLicenseManager
    {
        internal PluginLicenseManagerObject(string pluginId)
        {
            PluginId = pluginId;
        }

        public string PluginId { get; }

        public bool IsAuthorized => false;
    }
}
