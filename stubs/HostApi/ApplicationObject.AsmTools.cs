// Stand-in for the CAD host's API: the application's change manager, assembly and representation events, status bar,
// transient geometry, file locations and file events; a pick in the graphics window (Host.exe's select).
namespace Inventor
{
    public partial class ApplicationObject
    {
        private ChangeManagerObject m_changeManager;

        // The stand-in edits no document in place: the object being edited is the active document.
        public object ActiveEditObject => ActiveDocument;
        public AssemblyEvents AssemblyEvents { get; } = new AssemblyEventsObject();
        public string Caption => "Host";
        public ChangeManager ChangeManager => m_changeManager ?? (m_changeManager = new ChangeManagerObject(this));
        public FileLocations FileLocations { get; } = new FileLocationsObject();
        public FileUIEvents FileUIEvents { get; } = new FileUIEventsObject();
        public RepresentationEventsObject RepresentationEvents { get; } = new RepresentationEventsObject();
        RepresentationEvents Application.RepresentationEvents => RepresentationEvents;
        public string StatusBarText { get; set; } = "";
        public TransientGeometry TransientGeometry { get; } = new TransientGeometryObject();

        /// <summary>
        /// The user picks an object in the graphics window: the running command's selection takes it (true when it
        /// does); with no command selecting, it becomes the active document's selection.
        /// </summary>
        public bool Pick(object entity)
        {
            SelectEventsObject selectEvents = ((CommandManagerObject)CommandManager).ActiveInteraction?.SelectEventsObject;
            if (selectEvents != null && selectEvents.Enabled)
            {
                return selectEvents.Pick(entity);
            }
            ActiveDocument.SelectSet.Clear();
            ActiveDocument.SelectSet.Select(entity);
            return true;
        }
    }
}
