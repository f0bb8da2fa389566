// Stand-in for the CAD host's API: the events of the user's input.
namespace Inventor
{
    /// <summary>
    /// Only eight events here; Inventor's own interface has more, such as OnSelect.
    /// </summary>
    public interface UserInputEvents
    {
        event UserInputEventsSink_OnDoubleClickEventHandler OnDoubleClick;
        event UserInputEventsSink_OnPreSelectEventHandler OnPreSelect;
        event UserInputEventsSink_OnLinearMarkingMenuEventHandler OnLinearMarkingMenu;
        event UserInputEventsSink_OnContextMenuEventHandler OnContextMenu;
        event UserInputEventsSink_OnActivateCommandEventHandler OnActivateCommand;
        event UserInputEventsSink_OnTerminateCommandEventHandler OnTerminateCommand;
        event UserInputEventsSink_OnStartCommandEventHandler OnStartCommand;
        event UserInputEventsSink_OnStopCommandEventHandler OnStopCommand;
    }
}
