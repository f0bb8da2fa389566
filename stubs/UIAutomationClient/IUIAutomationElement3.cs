// Stand-in for the UI Automation client: an element that can show its context menu.
namespace UIAutomationClient
{
    public interface IUIAutomationElement3 : IUIAutomationElement
    {
        void ShowContextMenu();
    }
}
