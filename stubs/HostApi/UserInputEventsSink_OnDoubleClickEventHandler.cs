// Stand-in for the CAD host's API: the handler of the user input events event OnDoubleClick.
namespace Inventor
{
    public delegate void UserInputEventsSink_OnDoubleClickEventHandler(ObjectsEnumerator SelectedEntities, SelectionDeviceEnum SelectionDevice, MouseButtonEnum Button, ShiftStateEnum ShiftKeys, Point ModelPosition, Point2d ViewPosition, View View, NameValueMap AdditionalInfo, out HandlingCodeEnum HandlingCode);
}
