// Stand-in for the CAD host's API: the events of the host's file access.
namespace Inventor
{
    public interface FileAccessEvents
    {
        event FileAccessEventsSink_OnFileDirtyEventHandler OnFileDirty;
    }
}
