// Stand-in for the CAD host's API: an interaction's selection: its filters and the selected objects; a pick (Select) or an unpick
// (UnSelect) by the user changes the selection and tells the handlers.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public class SelectEventsObject : SelectEvents
    {
        private readonly List<object> m_selected = new List<object>();

        public event SelectEventsSink_OnPreSelectEventHandler OnPreSelect;
        public event SelectEventsSink_OnSelectEventHandler OnSelect;
        public event SelectEventsSink_OnUnSelectEventHandler OnUnSelect;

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
            OnPreSelect?.Invoke(ref entity, out highlight, ref more, SelectionDeviceEnum.kGraphicsWindowSelection, null, null, null);
            return highlight;
        }

        /// <summary>The user picks objects in the graphics window.</summary>
        public void Select(params object[] entities)
        {
            m_selected.AddRange(entities);
            OnSelect?.Invoke(new ObjectsEnumeratorObject(entities), SelectionDeviceEnum.kGraphicsWindowSelection, null, null, null);
        }

        /// <summary>The user unpicks objects.</summary>
        public void UnSelect(params object[] entities)
        {
            foreach (object entity in entities)
                m_selected.Remove(entity);
            OnUnSelect?.Invoke(new ObjectsEnumeratorObject(entities), SelectionDeviceEnum.kGraphicsWindowSelection, null, null, null);
        }

        private sealed class ObjectsEnumeratorObject : ObjectsEnumerator
        {
            private readonly object[] m_items;

            internal ObjectsEnumeratorObject(object[] items)
            {
                m_items = items;
            }

            public int Count => m_items.Length;

            public IEnumerator GetEnumerator() => m_items.GetEnumerator();
        }
    }
}
