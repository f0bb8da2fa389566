// Stand-in for the CAD host's API: the events of the host's transactions (undo and redo).
namespace Inventor
{
    public class TransactionEventsObject : TransactionEvents
    {
        public event TransactionEventsSink_OnUndoEventHandler OnUndo;
        public event TransactionEventsSink_OnRedoEventHandler OnRedo;

        internal void Undo(Transaction transaction, EventTimingEnum timing) => OnUndo?.Invoke(transaction, new NameValueMapObject(), timing, out _);

        internal void Redo(Transaction transaction, EventTimingEnum timing) => OnRedo?.Invoke(transaction, new NameValueMapObject(), timing, out _);
    }
}
