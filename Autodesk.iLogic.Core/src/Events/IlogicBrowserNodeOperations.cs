/*
 * Static events through which the code that changes a document's rules tells listeners what
 * happened. Each method builds the matching event args and invokes its event with a null sender,
 * skipping events that have no subscriber. Deletes and renames also raise RuleBrowserUpdate
 * afterwards, so a browser can refresh by listening to that event alone.
 */
namespace iLogic
{
    using System;
    using System.Collections.Generic;
    using Autodesk.iLogic.Core;
    using Autodesk.iLogic.Core.InventorEvents;
    using iLogic.RuleStorage;
    using Inventor;

    /// <summary>
    /// The changes of a document's rules that the browser, the editors and the forms follow: before and after
    /// a delete, a rename, a suppression, and a request to update the browser.
    /// </summary>
    public static class IlogicBrowserNodeOperations
    {
        /// <summary>
        /// Static events keep their subscribers alive, so a listener must remove its handler when
        /// it closes.
        /// </summary>
        public static event EventHandler<BeforeDeleteRulesEventArgs> BeforeDeleteRules;
        public static event EventHandler<InternalRuleDeletedEventArgs> InternalRuleDeleted;
        public static event EventHandler<AllRulesDeletedEventArgs> AllRulesDeleted;
        public static event EventHandler<RuleDeletedEventArgs> RuleDeleted;
        public static event EventHandler<RuleRenamedEventArgs> BeforeRuleRename;
        public static event EventHandler<RuleRenamedEventArgs> RuleRenamed;
        public static event EventHandler<RuleSuppressedEventArgs> RuleSuppressed;
        public static event EventHandler RuleBrowserUpdate;

        public static void RaiseBeforeDeleteRules(Document doc, IList<RuleInDocument> rules) =>
            BeforeDeleteRules?.Invoke(null, new BeforeDeleteRulesEventArgs(doc, rules));

        /// <summary>One rule is gone: told as a rule (InternalRuleDeleted) and as a name (RuleDeleted).</summary>
        public static void RuleDeleteNotify(Document doc, RuleInDocument rule, string ruleName)
        {
            // The rule-object event comes first, then the name event, then the refresh.
            InternalRuleDeleted?.Invoke(null, new InternalRuleDeletedEventArgs(rule));
            RuleDeleted?.Invoke(null, new RuleDeletedEventArgs(doc, ruleName));
            RuleBrowserUpdate?.Invoke(null, EventArgs.Empty);
        }

        public static void AllRulesDeleteNotify(Document doc)
        {
            AllRulesDeleted?.Invoke(null, new AllRulesDeletedEventArgs(doc));
            RuleBrowserUpdate?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// Raised before the rename; RuleRenameNotify raises the after event with the same names.
        /// </summary>
        public static void RaiseBeforeRuleRename(Document doc, string oldName, string newName) =>
            BeforeRuleRename?.Invoke(null, new RuleRenamedEventArgs(doc, oldName, newName));

        public static void RuleRenameNotify(Document doc, string oldName, string newName)
        {
            RuleRenamed?.Invoke(null, new RuleRenamedEventArgs(doc, oldName, newName));
            RuleBrowserUpdate?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// Unlike the delete and rename notifications, a suppression does not raise
        /// RuleBrowserUpdate.
        /// </summary>
        public static void RuleSuppressNotify(Document doc, string ruleName, bool suppressed) =>
            RuleSuppressed?.Invoke(null, new RuleSuppressedEventArgs(doc, ruleName, suppressed));

        public static void RuleBrowserUpdateNotify() => RuleBrowserUpdate?.Invoke(null, EventArgs.Empty);
    }
}
