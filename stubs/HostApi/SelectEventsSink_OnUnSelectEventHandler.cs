// Stand-in for the CAD host's API: the handler told of the objects taken out of the selection.
namespace Inventor
{
    public delegate void SelectEventsSink_OnUnSelectEventHandler(ObjectsEnumerator UnSelectedEntities, SelectionDeviceEnum SelectionDevice, Point ModelPosition, Point2d ViewPosition, View View);
}
