// Stand-in for the UI Automation client: walks the element tree of a view.
namespace UIAutomationClient
{
    public interface IUIAutomationTreeWalker
    {
        IUIAutomationElement GetParentElement(IUIAutomationElement element);

        IUIAutomationElement GetFirstChildElement(IUIAutomationElement element);

        IUIAutomationElement GetNextSiblingElement(IUIAutomationElement element);

        IUIAutomationElement GetPreviousSiblingElement(IUIAutomationElement element);
    }
}
