// Stand-in for the UI Automation client: the state of an expand/collapse pattern.
namespace UIAutomationClient
{
    public enum ExpandCollapseState
    {
        ExpandCollapseState_Collapsed,
        ExpandCollapseState_Expanded,
        ExpandCollapseState_PartiallyExpanded,
        ExpandCollapseState_LeafNode
    }
}
