namespace Autodesk.iLogic.Core.InventorEvents
{
    using System;

    /// <summary>
    /// The range of host transaction ids that an undo or redo covered.
    /// </summary>
    public class TransactionEventArgs : EventArgs
    {
        public TransactionEventArgs(int firstId, int lastId)
        {
            FirstId = firstId;
            LastId = lastId;
        }

        public int FirstId { get; }
        public int LastId { get; }
    }
}
