// Stand-in for the CAD host's API: the in-memory application behind Application and InventorServer.
namespace Inventor
{
    public class ApplicationObject : Application, InventorServerObject
    {
        private readonly DocumentsObject m_documents;

        public ApplicationObject(string displayVersion = "2027.2")
        {
            SoftwareVersion = new SoftwareVersionObject(displayVersion);
            m_documents = new DocumentsObject(this);
            CommandManager = new CommandManagerObject();
            TransientObjects = new TransientObjectsObject();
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
    }
}
