// Stand-in for the CAD host's API: starts the undoable transactions that group changes to a document.
namespace Inventor
{
    public interface TransactionManager
    {
        Transaction StartTransaction(_Document Document, string DisplayName);
        Transaction StartTransaction(Document Document, string DisplayName);
        void UndoTransaction();
        TransactionEvents TransactionEvents { get; }
    }
}
