// Stand-in for the CAD host's API: the mouse is over an object that may be picked; the handler says whether it is highlighted.
namespace Inventor
{
    public delegate void SelectEventsSink_OnPreSelectEventHandler(ref object PreSelectEntity, out bool DoHighlight, ref ObjectCollection MorePreSelectEntities, SelectionDeviceEnum SelectionDevice, Point ModelPosition, Point2d ViewPosition, View View);
}
