// Stand-in for UIAutomationCore: the selection item pattern of a provider (012 had its own copy).
namespace interop.UIAutomationCore
{
    public interface ISelectionItemProvider
    {
        /// <summary>
        /// Native BOOL: nonzero means selected.
        /// </summary>
        int IsSelected { get; }

        IRawElementProviderSimple SelectionContainer { get; }

        void Select();

        void AddToSelection();

        void RemoveFromSelection();
    }
}
