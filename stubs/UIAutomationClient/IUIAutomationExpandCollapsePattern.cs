// Stand-in for the UI Automation client: the expand collapse pattern of an element.
namespace UIAutomationClient
{
    public interface IUIAutomationExpandCollapsePattern
    {
        ExpandCollapseState CurrentExpandCollapseState { get; }

        void Expand();

        void Collapse();
    }
}
