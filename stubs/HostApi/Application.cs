// Stand-in for the CAD host's API: the application object that add-ins and tools are handed.
namespace Inventor
{
    public interface Application
    {
        bool SilentOperation { get; set; }
        SoftwareVersion SoftwareVersion { get; }
        Documents Documents { get; }
        _Document ActiveDocument { get; }
        Document ActiveEditDocument { get; }
        TransactionManager TransactionManager { get; }
        Views Views { get; }
        FileOptions FileOptions { get; }
        FileManager FileManager { get; }
        bool LoggedIn { get; }
        int Locale { get; }
        void WriteCIPWaypoint(string Waypoint);
        CommandManager CommandManager { get; }
        TransientObjects TransientObjects { get; }
        string LanguageCode { get; }
        ApplicationEvents ApplicationEvents { get; }
        ThemeManager ThemeManager { get; }
        HelpManager HelpManager { get; }
        GeneralOptions GeneralOptions { get; }
        void CreateFileDialog(out FileDialog Dialog);
        AssetLibrary ActiveAppearanceLibrary { get; }
        AssetLibrary ActiveMaterialLibrary { get; }
        AssetLibraries AssetLibraries { get; }
        DesignProjectManager DesignProjectManager { get; }
        View ActiveView { get; }
        AssemblyEvents AssemblyEvents { get; }
        TransientGeometry TransientGeometry { get; }
        ApplicationAddIns ApplicationAddIns { get; }
        iLogicOptions iLogicOptions { get; }
    }
}
