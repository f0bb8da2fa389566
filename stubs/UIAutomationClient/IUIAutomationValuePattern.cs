// Stand-in for the UI Automation client: the value pattern of an element.
namespace UIAutomationClient
{
    public interface IUIAutomationValuePattern
    {
        string CurrentValue { get; }

        void SetValue(string val);
    }
}
