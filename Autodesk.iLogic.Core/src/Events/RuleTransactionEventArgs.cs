/*
 * Carries one rule transaction: the host transaction's id, the command, and the document and rule;
 * the short OnRuleTransaction overload passes null for both of the last two.
 */
namespace Autodesk.iLogic.Core.InventorEvents
{
    using System;
    using global::iLogic;
    using Inventor;

    public class RuleTransactionEventArgs : EventArgs
    {
        public RuleTransactionEventArgs(int transactionId, RuleCommand command, Document document, ILmiRule rule)
        {
            TransactionId = transactionId;
            Command = command;
            Document = document;
            Rule = rule;
        }

        public int TransactionId { get; }
        public RuleCommand Command { get; }
        public Document Document { get; }
        public ILmiRule Rule { get; }
    }
}
