// Stand-in for the CAD host's API: the events of undo and redo (the stand-in undoes nothing: they are never raised).
namespace Inventor
{
    public class TransactionEventsObject : TransactionEvents
    {
        public event TransactionEventsSink_OnUndoEventHandler OnUndo;
        public event TransactionEventsSink_OnRedoEventHandler OnRedo;
    }
}
