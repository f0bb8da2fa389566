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
        }

        public bool SilentOperation { get; set; }
        public SoftwareVersion SoftwareVersion { get; }
        public Documents Documents => m_documents;
        public _Document ActiveDocument { get; internal set; }
        // The stand-in edits no document in place, so the edited document is the active one.
        public Document ActiveEditDocument => ActiveDocument;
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
        public ThemeManager ThemeManager { get; }
        public HelpManager HelpManager { get; } = new HelpManagerObject();
        public GeneralOptions GeneralOptions { get; } = new GeneralOptionsObject();

        /// <summary>The host program's file chooser behind the file dialogs (none: every dialog is cancelled).</summary>
        public Func<FileDialogObject, string> FileChooser { get; set; }

        public void CreateFileDialog(out FileDialog Dialog) => Dialog = new FileDialogObject(FileChooser);
    }
}
