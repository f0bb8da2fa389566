namespace Autodesk.iLogic.Core.InventorEvents
{
    using System;

    /// <summary>
    /// Tells of the host's undo, redo and discarded transactions (a discarded one by its id); the host stand-in
    /// has no undo, so nothing raises them here.
    /// </summary>
    public class TransactionEventsManager
    {
        public event EventHandler<TransactionEventArgs> OnUndo;
        public event EventHandler<TransactionEventArgs> OnRedo;
        public event EventHandler<int> OnDelete;
    }
}
