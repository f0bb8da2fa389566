// Stand-in for the CAD host's API: starts transactions on the stand-in's documents and keeps the committed ones as the undo list.
namespace Inventor
{
    using System.Collections.Generic;

    public class TransactionManagerObject : TransactionManager
    {
        public List<Transaction> CommittedTransactions { get; } = new List<Transaction>();
        public Transaction CurrentTransaction { get; internal set; }

        public Transaction StartTransaction(_Document Document, string DisplayName)
        {
            var transaction = new TransactionObject(this, (DocumentObject)Document, DisplayName);
            CurrentTransaction = transaction;
            return transaction;
        }
    }
}
