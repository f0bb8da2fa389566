// Stand-in for the UI Automation client: the virtualized item pattern of an element.
namespace UIAutomationClient
{
    public interface IUIAutomationVirtualizedItemPattern
    {
        void Realize();
    }
}
