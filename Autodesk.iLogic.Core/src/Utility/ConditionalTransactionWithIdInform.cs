namespace iLogic.Utility
{
    using Autodesk.iLogic.Core;
    using Inventor;

    /// <summary>
    /// A conditional transaction whose id goes into the core's list of its own transactions once it starts.
    /// </summary>
    public class ConditionalTransactionWithIdInform : ConditionalTransaction
    {
        public ConditionalTransactionWithIdInform(Application app, Document doc, string displayName, bool condition)
            : base(app, doc, displayName, condition)
        {
        }

        public override void EnsureStarted()
        {
            bool wasStarted = Transaction != null;
            base.EnsureStarted();
            if (!wasStarted && Transaction != null)
                iLogicCentral.Instance.TransactionIds.Add(Transaction.Id);
        }
    }
}
