// Stand-in for the UI Automation client: an element's current properties as a client reads them.
namespace UIAutomationClient
{
    public interface IUIAutomationElement
    {
        string CurrentAutomationId { get; }

        string CurrentClassName { get; }

        string CurrentFrameworkId { get; }

        int CurrentHasKeyboardFocus { get; }

        int CurrentIsEnabled { get; }

        string CurrentLocalizedControlType { get; }

        int CurrentControlType { get; }

        string CurrentName { get; }

        tagRECT CurrentBoundingRectangle { get; }
    }
}
