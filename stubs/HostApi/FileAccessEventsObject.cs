// Stand-in for the CAD host's API: the host's file access events (a document that a change makes dirty).
namespace Inventor
{
    public class FileAccessEventsObject : FileAccessEvents
    {
        public event FileAccessEventsSink_OnFileDirtyEventHandler OnFileDirty;

        internal void FileDirty(Document document)
        {
            byte[] logicalName = null;
            OnFileDirty?.Invoke("", "", ref logicalName, document.FullFileName, (_Document)document, EventTimingEnum.kAfter, new NameValueMapObject(), out _);
        }
    }
}
