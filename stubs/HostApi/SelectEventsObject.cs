// Stand-in for the CAD host's API: the select events of an interaction, with its filters and the selected objects;
// the host program raises them when the user picks (the picked objects join the selection) or unpicks.
namespace Inventor
{
    using System.Collections.Generic;
    using System.Linq;

    public partial class SelectEventsObject : SelectEvents
    {
        private readonly List<object> m_selected = new List<object>();

        public bool Enabled { get; set; } = true;
        public event SelectEventsSink_OnPreSelectEventHandler OnPreSelect;
        public event SelectEventsSink_OnSelectEventHandler OnSelect;
        public event SelectEventsSink_OnUnSelectEventHandler OnUnSelect;
        public event SelectEventsSink_OnStopPreSelectEventHandler OnStopPreSelect;

        public List<SelectionFilterEnum> Filters { get; } = new List<SelectionFilterEnum>();
        public ObjectsEnumerator SelectedEntities => new ObjectsEnumeratorObject(m_selected.ToArray());

        public void AddSelectionFilter(SelectionFilterEnum Filter) => Filters.Add(Filter);
        public void ClearSelectionFilter() => Filters.Clear();
        public void AddToSelectedEntities(object Entity) => m_selected.Add(Entity);
        public void RemoveFromSelectedEntities(object Entity) => m_selected.Remove(Entity);

        /// <summary>The mouse over an object: whether the handler highlights it.</summary>
        public bool PreSelect(object entity)
        {
            bool highlight = false;
            ObjectCollection more = null;
            OnPreSelect?.Invoke(ref entity, out highlight, ref more, SelectionDeviceEnum.kGraphicsWindowSelection, new PointObject(0, 0, 0), new Point2dObject(0, 0), null);
            return highlight;
        }

        /// <summary>The user picked these objects in the graphics window (at the origin of the active view).</summary>
        public void Select(ObjectsEnumerator JustSelectedEntities, View View)
        {
            if (Enabled)
            {
                m_selected.AddRange(JustSelectedEntities.Cast<object>());
                OnSelect?.Invoke(JustSelectedEntities, SelectionDeviceEnum.kGraphicsWindowSelection, new PointObject(0, 0, 0), new Point2dObject(0, 0), View);
            }
        }

        public void UnSelect(ObjectsEnumerator UnSelectedEntities, View View)
        {
            foreach (object entity in UnSelectedEntities)
                m_selected.Remove(entity);
            OnUnSelect?.Invoke(UnSelectedEntities, SelectionDeviceEnum.kGraphicsWindowSelection, new PointObject(0, 0, 0), new Point2dObject(0, 0), View);
        }
        public bool MouseMoveEnabled { get; set; } = true;
    }
}
