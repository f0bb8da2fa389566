// Stand-in for the UI Automation client: the toggle pattern of an element.
namespace UIAutomationClient
{
    public interface IUIAutomationTogglePattern
    {
        ToggleState CurrentToggleState { get; }

        void Toggle();
    }
}
