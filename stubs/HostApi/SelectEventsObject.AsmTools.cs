// Stand-in for the CAD host's API: single selection, a restriction to an occurrence, the selection reset, and the
// user's pick of an object: it must pass the filters (occurrences; leaf occurrences: no sub-assemblies) and the
// pre-select handlers, which may refuse it; it is then selected (alone, with single selection).
namespace Inventor
{
    using System.Linq;

    public partial class SelectEventsObject
    {
        public bool SingleSelectEnabled { get; set; }
        public ComponentOccurrence RestrictSelectionToOccurrence { get; set; }

        public void ResetSelections() => m_selected.Clear();

        /// <summary>The user picks the object; false when the selection is off or its filters or a handler refuse it.</summary>
        internal bool Pick(object entity)
        {
            if (!Enabled || Filters.Count > 0 && !Filters.Any(f => entity is ComponentOccurrence occurrence
                    && (f == SelectionFilterEnum.kAssemblyOccurrenceFilter || f == SelectionFilterEnum.kAssemblyLeafOccurrenceFilter && occurrence.DefinitionDocumentType != DocumentTypeEnum.kAssemblyDocumentObject)))
            {
                return false;
            }
            if (OnPreSelect != null)
            {
                ObjectCollection more = null;
                OnPreSelect(ref entity, out bool highlight, ref more, SelectionDeviceEnum.kGraphicsWindowSelection, new PointObject(0, 0, 0), new Point2dObject(0, 0), null);
                if (entity == null || !highlight)
                {
                    return false;
                }
            }
            if (SingleSelectEnabled)
            {
                m_selected.Clear();
            }
            Select(new ObjectsEnumeratorObject(new[] { entity }), null);
            return true;
        }
    }
}
