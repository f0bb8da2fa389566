// Stand-in for the UI Automation client: the scroll item pattern of an element.
namespace UIAutomationClient
{
    public interface IUIAutomationScrollItemPattern
    {
        void ScrollIntoView();
    }
}
