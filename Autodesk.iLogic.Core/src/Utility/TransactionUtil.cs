namespace Autodesk.iLogic.Core
{
    using Inventor;

    /// <summary>
    /// Host transactions on a document, their ids kept in iLogicCentral's list (so that the core knows its own
    /// transactions when the host tells of undo and redo).
    /// </summary>
    public static class TransactionUtil
    {
        public static Transaction StartTxn(Document doc, string displayName)
        {
            var transaction = iLogicCentral.Instance.Application.TransactionManager.StartTransaction((_Document)doc, displayName);
            iLogicCentral.Instance.TransactionIds.Add(transaction.Id);
            return transaction;
        }

        public static void EndTxn(ref Transaction transaction)
        {
            transaction?.End();
            transaction = null;
        }

        public static void AbortTxn(ref Transaction transaction)
        {
            transaction?.Abort();
            transaction = null;
        }
    }
}
