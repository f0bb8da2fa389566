// Stand-in for the CAD host's API: the events of the host's file dialog.
namespace Inventor
{
    public interface FileDialogEvents
    {
        event FileDialogEventsSink_OnOptionsEventHandler OnOptions;
    }
}
