namespace Autodesk.iLogic.Core.InventorEvents
{
    using System;
    using global::iLogic;
    using Inventor;

    /// <summary>
    /// Tells of the host transactions that added, deleted, saved or renamed a rule (an editor keeps their ids to
    /// follow undo and redo); an add is also told on its own event.
    /// </summary>
    public static class RuleTransactionEvents
    {
        public static event EventHandler<RuleTransactionEventArgs> AddRuleTransaction;
        public static event EventHandler<RuleTransactionEventArgs> GeneralRuleTransaction;

        public static void OnRuleTransaction(int transactionId, RuleCommand command) => OnRuleTransaction(transactionId, command, null, null);

        public static void OnRuleTransaction(int transactionId, RuleCommand command, Document document, ILmiRule rule)
        {
            var args = new RuleTransactionEventArgs(transactionId, command, document, rule);
            if (command == RuleCommand.Add)
                AddRuleTransaction?.Invoke(null, args);
            GeneralRuleTransaction?.Invoke(null, args);
        }
    }
}
