// Stand-in for the UI Automation client: the entry interface with the focus option.
namespace UIAutomationClient
{
    public interface IUIAutomation2 : IUIAutomation
    {
        /// <summary>Nonzero: patterns set the focus to the element that they act on.</summary>
        int AutoSetFocus { get; set; }
    }
}
