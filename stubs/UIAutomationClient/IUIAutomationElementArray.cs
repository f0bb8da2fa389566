// Stand-in for the UI Automation client: the elements that a search found.
namespace UIAutomationClient
{
    public interface IUIAutomationElementArray
    {
        int Length { get; }

        IUIAutomationElement GetElement(int index);
    }
}
