// Stand-in for the CAD host's API: the handler of the user input events event OnPreSelect.
namespace Inventor
{
    public delegate void UserInputEventsSink_OnPreSelectEventHandler(ref object PreSelectEntity, out bool DoHighlight, ref ObjectCollection MorePreSelectEntities, SelectionDeviceEnum SelectionDevice, Point ModelPosition, Point2d ViewPosition, View View);
}
