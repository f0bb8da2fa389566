/*
 * Deletes a document's rules by copying its rule list, raising a before-delete notice, then
 * clearing each rule's compiled code and removing it inside one host transaction, and finally
 * reporting that transaction and an all-deleted notice. When recursive, it repeats these steps for
 * each referenced document, depth first.
 */
namespace Autodesk.iLogic.Core
{
    using System.Linq;
    using global::iLogic;
    using global::iLogic.RuleStorage;
    using Inventor;

    /// <summary>
    /// Deletes all the rules of a document (and, recursively, of the documents that an assembly references), in
    /// one host transaction each.
    /// </summary>
    public static class RuleDeleter
    {
        public static void DeleteAllRules(Document doc, iLogicCentral central, bool recursive)
        {
            var list = new DocumentRuleList(doc);
            // The rules are copied to a list so that removals inside the loop do not act on the
            // collection being enumerated.
            var rules = list.ToList();
            // A document without rules starts no transaction and raises no events, but its
            // references are still visited when recursive.
            if (rules.Count > 0)
            {
                IlogicBrowserNodeOperations.RaiseBeforeDeleteRules(doc, rules);
                Transaction transaction = TransactionUtil.StartTxn(doc, "Delete All Rules");
                foreach (var rule in rules)
                {
                    RuleEditAndRun.ClearCodeAssembly(rule, central);
                    list.Remove(rule);
                }
                // The id is read before EndTxn, which takes the transaction by ref, so it is still
                // at hand for the rule-transaction event.
                int id = transaction.Id;
                TransactionUtil.EndTxn(ref transaction);
                InventorEvents.RuleTransactionEvents.OnRuleTransaction(id, InventorEvents.RuleCommand.Delete, doc, null);
                IlogicBrowserNodeOperations.AllRulesDeleteNotify(doc);
            }
            if (recursive)
                foreach (Document referenced in CadDocUtil.ReferencedDocuments(doc))
                    DeleteAllRules(referenced, central, true);
        }
    }
}
