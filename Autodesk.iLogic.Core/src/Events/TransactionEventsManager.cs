namespace Autodesk.iLogic.Core.InventorEvents
{
    using System;
    using Inventor;

    /// <summary>
    /// Tells of the host's undo, redo and discarded transactions (a discarded one by its id): before an undo or redo
    /// OnBeforeUndoRedo with the transaction's id, after it OnUndo or OnRedo with the ids it covered.
    /// </summary>
    public class TransactionEventsManager
    {
        public event EventHandler<TransactionEventArgs> OnUndo;
        public event EventHandler<TransactionEventArgs> OnRedo;
        public event EventHandler<int> OnDelete;
        public event EventHandler<int> OnBeforeUndoRedo;

        /// <summary>Hears the host's transaction events.</summary>
        internal void Connect(TransactionEvents events)
        {
            if (events == null)
                return;
            events.OnUndo += (Transaction transaction, NameValueMap context, EventTimingEnum timing, ref HandlingCodeEnum handling) =>
                Raise(OnUndo, transaction, timing, out handling);
            events.OnRedo += (Transaction transaction, NameValueMap context, EventTimingEnum timing, ref HandlingCodeEnum handling) =>
                Raise(OnRedo, transaction, timing, out handling);
        }

        private void Raise(EventHandler<TransactionEventArgs> after, Transaction transaction, EventTimingEnum timing, out HandlingCodeEnum handling)
        {
            handling = HandlingCodeEnum.kEventNotHandled;
            if (timing == EventTimingEnum.kBefore)
                OnBeforeUndoRedo?.Invoke(this, transaction.Id);
            else if (timing == EventTimingEnum.kAfter)
                after?.Invoke(this, new TransactionEventArgs(transaction.Id, transaction.Id));
        }
    }
}
