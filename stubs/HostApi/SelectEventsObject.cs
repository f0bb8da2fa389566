// Stand-in for the CAD host's API: the select events of an interaction; the host program raises them when the user picks.
namespace Inventor
{
    public class SelectEventsObject : SelectEvents
    {
        public bool Enabled { get; set; } = true;
        public event SelectEventsSink_OnSelectEventHandler OnSelect;
        public event SelectEventsSink_OnUnSelectEventHandler OnUnSelect;

        /// <summary>The user picked these objects in the graphics window (at the origin of the active view).</summary>
        public void Select(ObjectsEnumerator JustSelectedEntities, View View)
        {
            if (Enabled)
            {
                OnSelect?.Invoke(JustSelectedEntities, SelectionDeviceEnum.kGraphicsWindowSelection, new PointObject(0, 0, 0), new Point2dObject(0, 0), View);
            }
        }

        public void UnSelect(ObjectsEnumerator UnSelectedEntities, View View) =>
            OnUnSelect?.Invoke(UnSelectedEntities, SelectionDeviceEnum.kGraphicsWindowSelection, new PointObject(0, 0, 0), new Point2dObject(0, 0), View);
    }
}
