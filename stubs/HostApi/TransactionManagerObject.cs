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
    }
}
