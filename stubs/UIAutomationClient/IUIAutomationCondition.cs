// Stand-in for the UI Automation client: a condition that a search tests each element against.
namespace UIAutomationClient
{
    public interface IUIAutomationCondition
    {
    }
}
