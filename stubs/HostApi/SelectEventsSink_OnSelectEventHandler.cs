// Stand-in for the CAD host's API: the handler told of the objects just picked.
namespace Inventor
{
    public delegate void SelectEventsSink_OnSelectEventHandler(ObjectsEnumerator JustSelectedEntities, SelectionDeviceEnum SelectionDevice, Point ModelPosition, Point2d ViewPosition, View View);
}
