// Stand-in for the CAD host's API: starts transactions on the stand-in's documents and keeps the committed ones as the undo list;
// each has the next id.
namespace Inventor
{
    using System.Collections.Generic;

    public partial class TransactionManagerObject : TransactionManager
    {
        public List<Transaction> CommittedTransactions { get; } = new List<Transaction>();
        public Transaction CurrentTransaction { get; internal set; }
        // Each transaction gets the next id, as the host numbers its undo records.
        private int m_lastId;

        public Transaction StartTransaction(_Document Document, string DisplayName)
        {
            var transaction = new TransactionObject(this, (DocumentObject)Document, DisplayName) { Id = ++m_lastId };
            CurrentTransaction = transaction;
            return transaction;
        }

        public Transaction StartTransaction(Document Document, string DisplayName) => StartTransaction((_Document)Document, DisplayName);


        /// <summary>The last committed transaction leaves the undo list (the stand-in keeps no earlier states to restore).</summary>
        public void UndoTransaction()
        {
            if (CommittedTransactions.Count == 0)
                return;
            Transaction last = CommittedTransactions[CommittedTransactions.Count - 1];
            ((TransactionEventsObject)TransactionEvents).Undo(last, EventTimingEnum.kBefore);
            CommittedTransactions.RemoveAt(CommittedTransactions.Count - 1);
            ((TransactionEventsObject)TransactionEvents).Undo(last, EventTimingEnum.kAfter);
        }
    }
}
