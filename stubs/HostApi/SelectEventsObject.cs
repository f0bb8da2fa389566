// Stand-in for the CAD host's API: the selection of a running interaction. A pick passes the filters (occurrences;
// leaf occurrences: no sub-assemblies), then the pre-select handlers, which may refuse it; it is then selected (alone,
// with single selection) and the select handlers are told.
namespace Inventor
{
    using System.Collections.Generic;
    using System.Linq;

    public class SelectEventsObject : SelectEvents
    {
        private readonly List<SelectionFilterEnum> m_filters = new List<SelectionFilterEnum>();
        private readonly List<object> m_selected = new List<object>();

        public bool Enabled { get; set; } = true;
        public bool SingleSelectEnabled { get; set; }
        public ComponentOccurrence RestrictSelectionToOccurrence { get; set; }
        public ObjectsEnumerator SelectedEntities => new ObjectsEnumeratorObject(m_selected);

        public event SelectEventsSink_OnPreSelectEventHandler OnPreSelect;
        public event SelectEventsSink_OnSelectEventHandler OnSelect;
        public event SelectEventsSink_OnUnSelectEventHandler OnUnSelect;

        public void AddSelectionFilter(SelectionFilterEnum Filter) => m_filters.Add(Filter);
        public void ClearSelectionFilter() => m_filters.Clear();
        public void ResetSelections() => m_selected.Clear();

        public void AddToSelectedEntities(object Entity)
        {
            if (!m_selected.Contains(Entity))
            {
                m_selected.Add(Entity);
            }
        }

        /// <summary>The user picks the object; false when the filters or a pre-select handler refuse it.</summary>
        internal bool Pick(object entity)
        {
            if (m_filters.Count > 0 && !m_filters.Any(f => entity is ComponentOccurrence occurrence
                    && (f == SelectionFilterEnum.kAssemblyOccurrenceFilter || occurrence.DefinitionDocumentType != DocumentTypeEnum.kAssemblyDocumentObject)))
            {
                return false;
            }
            bool highlight = true;
            ObjectCollection more = null;
            OnPreSelect?.Invoke(ref entity, ref highlight, ref more, SelectionDeviceEnum.kGraphicsWindowSelection, null, null, null);
            if (entity == null || !highlight)
            {
                return false;
            }
            if (SingleSelectEnabled)
            {
                m_selected.Clear();
            }
            AddToSelectedEntities(entity);
            OnSelect?.Invoke(new ObjectsEnumeratorObject(new[] { entity }), SelectionDeviceEnum.kGraphicsWindowSelection, null, null, null);
            return true;
        }
    }
}
