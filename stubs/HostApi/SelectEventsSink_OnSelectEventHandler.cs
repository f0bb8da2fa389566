// Stand-in for the CAD host's API: objects were picked.
namespace Inventor
{
    public delegate void SelectEventsSink_OnSelectEventHandler(ObjectsEnumerator JustSelectedEntities, SelectionDeviceEnum SelectionDevice, Point ModelPosition, Point2d ViewPosition, View View);
}
