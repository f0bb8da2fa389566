namespace Autodesk.iLogic.Core.InventorEvents
{
    using System;
    using Inventor;

    /// <summary>An undo or redo of the core's transactions (their ids) that changed a document's rules.</summary>
    public class BrowserReloadEventArgs : EventArgs
    {
        public BrowserReloadEventArgs(Document document, TransactionEventArgs transactionEventArgs, bool isUndo)
        {
            Document = document;
            TransactionEventArgs = transactionEventArgs;
            IsUndo = isUndo;
        }

        public Document Document { get; }
        public TransactionEventArgs TransactionEventArgs { get; }
        public bool IsUndo { get; }
    }
}
