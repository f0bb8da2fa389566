// Stand-in for the CAD host's API: the server-side view of the application.
namespace Inventor
{
    public interface InventorServer
    {
        bool SilentOperation { get; set; }
        SoftwareVersion SoftwareVersion { get; }
        Documents Documents { get; }
        LanguageTools LanguageTools { get; }
        int Locale { get; }
        DesignProjectManager DesignProjectManager { get; }
    }
}
