// Stand-in for the CAD host's API: the events of undo and redo (raised when the last transaction is undone: the
// stand-in keeps no earlier states, so nothing else changes).
namespace Inventor
{
    public class TransactionEventsObject : TransactionEvents
    {
        public event TransactionEventsSink_OnUndoEventHandler OnUndo;
        public event TransactionEventsSink_OnRedoEventHandler OnRedo;

        internal void Undo(Transaction transaction, EventTimingEnum timing)
        {
            HandlingCodeEnum handlingCode = HandlingCodeEnum.kEventNotHandled;
            OnUndo?.Invoke(transaction, new NameValueMapObject(), timing, ref handlingCode);
        }
    }
}
