// Stand-in for UIAutomationCore: the state of a toggle pattern (012 had its own copy).
namespace interop.UIAutomationCore
{
    public enum ToggleState
    {
        ToggleState_Off,
        ToggleState_On,
        ToggleState_Indeterminate
    }
}
