// Stand-in for the UI Automation client: the ids of the element properties that a client reads or searches by.
namespace UIAutomationClient
{
    public static class UIA_PropertyIds
    {
        public const int UIA_ControlTypePropertyId = 30003;
        public const int UIA_LocalizedControlTypePropertyId = 30004;
        public const int UIA_NamePropertyId = 30005;
        public const int UIA_AutomationIdPropertyId = 30011;
        public const int UIA_ClassNamePropertyId = 30012;
        public const int UIA_IsOffscreenPropertyId = 30022;
        public const int UIA_FrameworkIdPropertyId = 30024;
        public const int UIA_IsSelectionItemPatternAvailablePropertyId = 30036;
    }
}
