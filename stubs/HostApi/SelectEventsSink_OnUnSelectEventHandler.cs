// Stand-in for the CAD host's API: objects left the selection.
namespace Inventor
{
    public delegate void SelectEventsSink_OnUnSelectEventHandler(ObjectsEnumerator UnSelectedEntities, SelectionDeviceEnum SelectionDevice, Point ModelPosition, Point2d ViewPosition, View View);
}
