// Stand-in for the CAD host's API: the in-memory application behind Application and InventorServer.
namespace Inventor
{
    using System;

    public class ApplicationObject : Application, InventorServerObject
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
        public Document ActiveDocument { get; internal set; }
        public CommandManager CommandManager { get; }
        public TransientObjects TransientObjects { get; }
        public LanguageTools LanguageTools { get; } = new LanguageToolsObject();
        public int Locale => 1033;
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
