// Stand-in for the UI Automation client: the legacy accessibility (MSAA) pattern of an element.
namespace UIAutomationClient
{
    public interface IUIAutomationLegacyIAccessiblePattern
    {
        string CurrentValue { get; }

        void DoDefaultAction();
    }
}
