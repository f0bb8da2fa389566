// Stand-in for the CAD host's API: the selection of a running interaction: filters, the picked objects and the select events.
namespace Inventor
{
    public interface SelectEvents
    {
        bool Enabled { get; set; }
        event SelectEventsSink_OnPreSelectEventHandler OnPreSelect;
        event SelectEventsSink_OnSelectEventHandler OnSelect;
        event SelectEventsSink_OnUnSelectEventHandler OnUnSelect;
        ComponentOccurrence RestrictSelectionToOccurrence { get; set; }
        ObjectsEnumerator SelectedEntities { get; }
        void AddSelectionFilter(SelectionFilterEnum Filter);
        void ClearSelectionFilter();
        void AddToSelectedEntities(object Entity);
        void RemoveFromSelectedEntities(object Entity);
        void ResetSelections();
        bool SingleSelectEnabled { get; set; }
        bool MouseMoveEnabled { get; set; }
        event SelectEventsSink_OnStopPreSelectEventHandler OnStopPreSelect;
    }
}
