// Stand-in for the UI Automation client: the grid item pattern of an element.
namespace UIAutomationClient
{
    public interface IUIAutomationGridItemPattern
    {
        int CurrentRow { get; }

        int CurrentColumn { get; }
    }
}
