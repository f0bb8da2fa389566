/*
 * Wraps an Inventor document transaction around UI spec changes; for global storage no transaction
 * is started. Callers create it, then End or Abort it, and DialogResult carries whether the edit
 * dialog was accepted.
 */
using System.Windows.Forms;
using Inventor;

namespace iLogic.UiBuilderConnect
{
    internal class UiSpecTransaction
    {
	    private readonly bool isGlobal = false;
        private Transaction transaction = null;

        internal DialogResult DialogResult { get; set; }

        internal UiSpecTransaction(bool isGlobal, DialogResult result)
        {
            this.isGlobal = isGlobal;
            DialogResult = result;
        }

        internal void CreateTransaction(
            Inventor.Application app, Document doc, string transactionName)
        {
            if (isGlobal) return;

            transaction =
                app.TransactionManager.StartTransaction(doc, transactionName);

            StandardAddInServer.Instance.TransactionIds.Add(transaction.Id);
        }

        internal void End()
        {
            if (isGlobal || transaction == null) return;

            transaction.End();
            // Clearing the field makes a later End or Abort a no-op, as when a catch calls Abort
            // and a finally then calls End.
            transaction = null;
        }

        internal void Abort()
        {
            if (isGlobal || transaction == null) return;

            transaction.Abort();
            transaction = null;
        }
    }
}
