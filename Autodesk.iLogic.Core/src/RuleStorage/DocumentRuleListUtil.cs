namespace iLogic.RuleStorage
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.iLogic.Core;
    using Autodesk.iLogic.Core.InventorEvents;
    using Inventor;

    /// <summary>
    /// Adding and deleting a document's rules, each in a host transaction that the rule transaction events tell
    /// of; a deleted rule's compiled code goes too.
    /// </summary>
    public static class DocumentRuleListUtil
    {
        /// <summary>
        /// Adds the rule (null when the name is taken). With run, the new rule is compiled and run at once, its errors
        /// into the error list.
        /// </summary>
        public static RuleInDocument AddRule(Document doc, string ruleName, bool useCodeblocks, string ruleText, RuleOptions ruleOptions, bool run, RuleEvalErrorList errorList)
        {
            var rule = AddRuleWithoutRunning(doc, ruleName, ruleText, useCodeblocks ? "{}" : string.Empty, ruleOptions, true);
            if (rule != null && run && !rule.IsCodeblocks && !string.IsNullOrWhiteSpace(ruleText))
            {
                var container = new RuleEvalContainer(rule, doc, errorList);
                new RuleEditAndRun(doc).RuleEvaluate(container);
            }
            return rule;
        }

        public static RuleInDocument AddRuleWithoutRunning(Document doc, string ruleName, string ruleText, string codeblocksData, RuleOptions ruleOptions, bool inTransaction)
        {
            var list = new DocumentRuleList(doc);
            if (list.NameIsUsed(ruleName))
                return null;
            Transaction transaction = inTransaction ? TransactionUtil.StartTxn(doc, "Add Rule") : null;
            try
            {
                RuleInDocument rule = list.AddByName(ruleName, false);
                if (rule == null)
                {
                    TransactionUtil.AbortTxn(ref transaction);
                    return null;
                }
                rule.RuleText = ruleText ?? string.Empty;
                rule.CodeblocksData = codeblocksData;
                rule.RuleOptions = ruleOptions ?? new RuleOptions();
                int id = transaction?.Id ?? 0;
                TransactionUtil.EndTxn(ref transaction);
                RuleTransactionEvents.OnRuleTransaction(id, RuleCommand.Add, doc, rule);
                IlogicBrowserNodeOperations.RuleBrowserUpdateNotify();
                return rule;
            }
            catch
            {
                TransactionUtil.AbortTxn(ref transaction);
                throw;
            }
        }

        public static void DeleteRule(RuleInDocument rule, Document doc) => DeleteRule(rule, new DocumentRuleList(doc), doc, true);

        public static void DeleteRule(RuleInDocument rule, Document doc, bool inTransaction) => DeleteRule(rule, new DocumentRuleList(doc), doc, inTransaction);

        public static void DeleteRule(RuleInDocument rule, DocumentRuleList list, Document doc, bool inTransaction)
        {
            string name = rule.Name;
            IlogicBrowserNodeOperations.RaiseBeforeDeleteRules(doc, new List<RuleInDocument> { rule });
            Transaction transaction = inTransaction ? TransactionUtil.StartTxn(doc, "Delete Rule") : null;
            RuleEditAndRun.ClearCodeAssembly(rule, iLogicCentral.Instance);
            list.Remove(rule);
            int id = transaction?.Id ?? 0;
            TransactionUtil.EndTxn(ref transaction);
            RuleTransactionEvents.OnRuleTransaction(id, RuleCommand.Delete, doc, rule);
            IlogicBrowserNodeOperations.RuleDeleteNotify(doc, rule, name);
        }

        public static IEnumerable<string> GetAllRuleNames(Document doc) => new DocumentRuleList(doc).Select(r => r.Name);

        /// <summary>
        /// Brings the rule parameters cached for the document's rules up to date after a rule changed (they are read
        /// again on the next run); with notify, the browser is told.
        /// </summary>
        public static void RuleLanguage(Document doc, InventorServerObject server, bool notify)
        {
            iLogicCentral.Instance?.RuleParamsCache.Remove(doc);
            if (notify)
                IlogicBrowserNodeOperations.RuleBrowserUpdateNotify();
        }
    }
}
