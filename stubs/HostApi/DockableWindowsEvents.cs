// Stand-in for the CAD host's API: the events of the dockable windows.
namespace Inventor
{
    public interface DockableWindowsEvents
    {
        event DockableWindowsEventsSink_OnHelpEventHandler OnHelp;
        event DockableWindowsEventsSink_OnHideEventHandler OnHide;
        event DockableWindowsEventsSink_OnShowEventHandler OnShow;
    }
}
