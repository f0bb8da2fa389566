// Stand-in for the UI Automation client: the state of a toggle pattern.
namespace UIAutomationClient
{
    public enum ToggleState
    {
        ToggleState_Off,
        ToggleState_On,
        ToggleState_Indeterminate
    }
}
