// Stand-in for the UI Automation client: the grid pattern of an element.
namespace UIAutomationClient
{
    public interface IUIAutomationGridPattern
    {
        IUIAutomationElement GetItem(int row, int column);
    }
}
