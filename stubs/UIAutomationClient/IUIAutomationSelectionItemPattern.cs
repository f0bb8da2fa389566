// Stand-in for the UI Automation client: the selection item pattern of an element.
namespace UIAutomationClient
{
    public interface IUIAutomationSelectionItemPattern
    {
        int CurrentIsSelected { get; }

        void Select();

        void AddToSelection();

        void RemoveFromSelection();
    }
}
