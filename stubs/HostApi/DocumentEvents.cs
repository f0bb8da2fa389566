// Stand-in for the CAD host's API: the events of one document.
namespace Inventor
{
    public interface DocumentEvents
    {
        event DocumentEventsSink_OnCloseEventHandler OnClose;
        event DocumentEventsSink_OnSaveEventHandler OnSave;
    }
}
