// Stand-in for the CAD host's API: the handler of the user input events event OnContextMenu.
namespace Inventor
{
    public delegate void UserInputEventsSink_OnContextMenuEventHandler(SelectionDeviceEnum SelectionDevice, NameValueMap AdditionalInfo, CommandBar CommandBar);
}
