// Stand-in for the CAD host's API: the handler asked before an object under the cursor is highlighted; it may refuse it.
namespace Inventor
{
    public delegate void SelectEventsSink_OnPreSelectEventHandler(ref object PreSelectEntity, ref bool DoHighlight, ref ObjectCollection MorePreSelectEntities, SelectionDeviceEnum SelectionDevice, Point ModelPosition, Point2d ViewPosition, View View);
}
