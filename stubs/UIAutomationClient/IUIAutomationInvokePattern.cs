// Stand-in for the UI Automation client: the invoke pattern of an element.
namespace UIAutomationClient
{
    public interface IUIAutomationInvokePattern
    {
        void Invoke();
    }
}
