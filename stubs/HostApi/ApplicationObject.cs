// Stand-in for the CAD host's API: the in-memory application behind Application and InventorServer.
namespace Inventor
{
    using System;

    public partial class ApplicationObject : Application, InventorServerObject
    {
        private readonly DocumentsObject m_documents;
        private readonly ApplicationEventsObject m_events = new ApplicationEventsObject();
        internal ApplicationEventsObject Events => m_events;

        public ApplicationObject(string displayVersion = "2027.2")
        {
            SoftwareVersion = new SoftwareVersionObject(displayVersion);
            m_documents = new DocumentsObject(this);
            CommandManager = new CommandManagerObject();
            TransientObjects = new TransientObjectsObject();
            ThemeManager = new ThemeManagerObject();
            ((UserInterfaceManagerObject)UserInterfaceManager).Application = this;
            ((CommandManagerObject)CommandManager).Application = this;
            ((DockableWindowsObject)UserInterfaceManager.DockableWindows).Application = this;
        }

        // The server loader stand-in (stubs/HostNative) creates it through mono's embedding API, which calls a constructor
        // without parameters.
        public ApplicationObject() : this("2027.2")
        {
        }

        public bool SilentOperation { get; set; }
        public SoftwareVersion SoftwareVersion { get; }
        public Documents Documents => m_documents;
        public _Document ActiveDocument
        {
            get => m_activeDocument;
            internal set
            {
                Environment before = ActiveEnvironment;
                m_activeDocument = value;
                EnvironmentChanged(before);
            }
        }
        // The stand-in edits no document in place, so the edited document is the active one.
        public _Document ActiveEditDocument => ActiveDocument;
        public TransactionManager TransactionManager { get; } = new TransactionManagerObject();
        public Views Views => new ViewsObject(m_documents);
        public FileOptions FileOptions { get; } = new FileOptionsObject();
        public FileManager FileManager { get; } = new FileManagerObject();
        // The stand-in has no account sign-in service: nobody is signed in (only a test's own call sets it).
        public bool LoggedIn { get; set; }
        public int Locale => 1033;
        // Usage waypoints are kept here and sent nowhere.
        public System.Collections.Generic.List<string> Waypoints { get; } = new System.Collections.Generic.List<string>();
        public void WriteCIPWaypoint(string Waypoint) => Waypoints.Add(Waypoint);
        public CommandManager CommandManager { get; }
        public TransientObjects TransientObjects { get; }
        public LanguageTools LanguageTools { get; } = new LanguageToolsObject();
        public string LanguageCode => "en-US";
        public ApplicationEvents ApplicationEvents => m_events;
        public ModelingEventsObject ModelingEvents { get; } = new ModelingEventsObject();
        ModelingEvents Application.ModelingEvents => ModelingEvents;
        public ThemeManager ThemeManager { get; }
        public HelpManager HelpManager { get; } = new HelpManagerObject();
        public GeneralOptions GeneralOptions { get; } = new GeneralOptionsObject();

        /// <summary>The host program's file chooser behind the file dialogs (none: every dialog is cancelled).</summary>
        public Func<FileDialogObject, string> FileChooser { get; set; }

        public void CreateFileDialog(out FileDialog Dialog) => Dialog = new FileDialogObject(FileChooser);

        public UserInterfaceManager UserInterfaceManager { get; } = new UserInterfaceManagerObject();
        public ColorSchemes ColorSchemes { get; } = new ColorSchemesObject();
        // The host program's main window, when it has one (else 0).
        public int MainFrameHWND { get; set; }
        public DocumentTypeEnum ActiveDocumentType => ActiveDocument?.DocumentType ?? DocumentTypeEnum.kUnknownDocumentType;
        public bool IsIn3dPrintMode => false;
        // The active document's view; none while no document is open (the host's home screen).
        public View ActiveView => ActiveDocument == null ? null : new ViewObject(ActiveDocument);
        public Environment ActiveEnvironment => new EnvironmentObject(EnvironmentName(ActiveDocumentType));
        public WindowsSizeEnum WindowState { get; set; } = WindowsSizeEnum.kNormalWindow;
        // No licence service runs here: no subscription and no plug-in licence is ever authorized.
        public StatusEnum SubscriptionStatus => StatusEnum.kNotAuthorizedStatus;
        public PluginLicenseManager GetPluginLicenseManager2(string PluginId, NameValueMap Options) => new PluginLicenseManagerObject(PluginId);
        // The stand-in's ribbon shows no "new" highlights.
        public void RefreshRibbonForComparison()
        {
        }
        // The host's sign-in dialog belongs to a sign-in service, which is not here: nobody signs in.
        public void Login()
        {
        }
        public ApplicationAddIns ApplicationAddIns { get; } = new ApplicationAddInsObject();

        private static string EnvironmentName(DocumentTypeEnum documentType)
        {
            switch (documentType)
            {
                case DocumentTypeEnum.kPartDocumentObject: return "PMxPartEnvironment";
                case DocumentTypeEnum.kAssemblyDocumentObject: return "AMxAssemblyEnvironment";
                case DocumentTypeEnum.kDrawingDocumentObject: return "DLxDrawingEnvironment";
                default: return "ZeroDocEnvironment";
            }
        }
    }
}
