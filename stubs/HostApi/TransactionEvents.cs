// Stand-in for the CAD host's API: the events of the host's transactions (undo, redo).
namespace Inventor
{
    public interface TransactionEvents
    {
        event TransactionEventsSink_OnUndoEventHandler OnUndo;
        event TransactionEventsSink_OnRedoEventHandler OnRedo;
    }
}
