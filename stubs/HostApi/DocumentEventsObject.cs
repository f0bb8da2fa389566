// Stand-in for the CAD host's API: the events of one document (its close and save).
namespace Inventor
{
    public class DocumentEventsObject : DocumentEvents
    {
        public event DocumentEventsSink_OnCloseEventHandler OnClose;
        public event DocumentEventsSink_OnSaveEventHandler OnSave;

        internal void Close(EventTimingEnum timing) => OnClose?.Invoke(timing, new NameValueMapObject(), out _);

        internal void Save(EventTimingEnum timing) => OnSave?.Invoke(timing, new NameValueMapObject(), out _);
    }
}
