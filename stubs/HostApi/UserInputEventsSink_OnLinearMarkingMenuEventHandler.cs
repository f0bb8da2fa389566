// Stand-in for the CAD host's API: the handler of the user input events event OnLinearMarkingMenu.
namespace Inventor
{
    public delegate void UserInputEventsSink_OnLinearMarkingMenuEventHandler(ObjectsEnumerator SelectedEntities, SelectionDeviceEnum SelectionDevice, CommandControls LinearMenu, NameValueMap AdditionalInfo);
}
