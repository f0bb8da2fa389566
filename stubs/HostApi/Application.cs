// Stand-in for the CAD host's API: the application object that add-ins and tools are handed.
namespace Inventor
{
    /// <summary>
    /// Declares only part of Inventor's Application interface: members such as Quit are absent, so
    /// code built against this stub can call only what is listed here.
    /// </summary>
    public interface Application
    {
        bool SilentOperation { get; set; }
        SoftwareVersion SoftwareVersion { get; }
        Documents Documents { get; }
        _Document ActiveDocument { get; }
        _Document ActiveEditDocument { get; }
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
        ModelingEvents ModelingEvents { get; }
        ThemeManager ThemeManager { get; }
        HelpManager HelpManager { get; }
        GeneralOptions GeneralOptions { get; }
        void CreateFileDialog(out FileDialog Dialog);
        DesignProjectManager DesignProjectManager { get; }
        FileLocations FileLocations { get; }
        UserInterfaceManager UserInterfaceManager { get; }
        ColorSchemes ColorSchemes { get; }
        int MainFrameHWND { get; }
        DocumentTypeEnum ActiveDocumentType { get; }
        bool IsIn3dPrintMode { get; }
        View ActiveView { get; }
        Environment ActiveEnvironment { get; }
        WindowsSizeEnum WindowState { get; set; }
        StatusEnum SubscriptionStatus { get; }
        PluginLicenseManager GetPluginLicenseManager2(string PluginId, NameValueMap Options);
        void RefreshRibbonForComparison();
        void Login();
        ApplicationAddIns ApplicationAddIns { get; }
        ChangeManager ChangeManager { get; }
        string StatusBarText { get; set; }
        TransientGeometry TransientGeometry { get; }
        TransientBRep TransientBRep { get; }
        void GetAppFrameExtents(out int Left, out int Top, out int Width, out int Height);
        object ActiveEditObject { get; }
        AssemblyEvents AssemblyEvents { get; }
        string Caption { get; }
        FileUIEvents FileUIEvents { get; }
        RepresentationEvents RepresentationEvents { get; }
        AssetLibrary ActiveAppearanceLibrary { get; }
        AssetLibrary ActiveMaterialLibrary { get; }
        AssetLibraries AssetLibraries { get; }
        iLogicOptions iLogicOptions { get; }
        ColorScheme ActiveColorScheme { get; }
        ClientOperationEvents ClientOperationEvents { get; }
        FileAccessEvents FileAccessEvents { get; }
        int Left { get; set; }
        int Top { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        bool Visible { get; set; }
        bool IsCIPEnabled { get; }
        bool _IsReplayingTranscript { get; }
        string ADPSessionId { get; }
    }
}
