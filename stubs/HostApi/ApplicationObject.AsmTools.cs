// Stand-in for the CAD host's API: the object being edited, the application's caption, assembly and representation
// events and file events; a pick in the graphics window (Host.exe's select).
namespace Inventor
{
    public partial class ApplicationObject
    {
        // The stand-in edits no document in place: the object being edited is the active document.
        public object ActiveEditObject => ActiveDocument;
        public AssemblyEvents AssemblyEvents { get; } = new AssemblyEventsObject();
        public string Caption => "Host";
        public FileUIEvents FileUIEvents { get; } = new FileUIEventsObject();
        public RepresentationEventsObject RepresentationEvents { get; } = new RepresentationEventsObject();
        RepresentationEvents Application.RepresentationEvents => RepresentationEvents;

        /// <summary>
        /// The user picks an object in the graphics window: the running command's selection takes it (true when it
        /// does); with no command selecting, it becomes the active document's selection.
        /// </summary>
        public bool Pick(object entity)
        {
            SelectEventsObject selectEvents = ((CommandManagerObject)CommandManager).ActiveInteraction?.SelectEvents;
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
