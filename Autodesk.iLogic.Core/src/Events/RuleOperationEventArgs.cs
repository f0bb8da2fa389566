/*
 * Event arguments for changes to a document's rules: deleting several or all of them, deleting one
 * by its stored object or by its name, and suppressing one by name. Each class keeps the values it
 * was built with, read-only.
 */
namespace Autodesk.iLogic.Core.InventorEvents
{
    using System;
    using System.Collections.Generic;
    using global::iLogic.RuleStorage;
    using Inventor;

    /// <summary>
    /// The document and the stored rules it names; the list is kept as the same object that was
    /// passed in, not copied.
    /// </summary>
    public class BeforeDeleteRulesEventArgs : EventArgs
    {
        public BeforeDeleteRulesEventArgs(Document document, IList<RuleInDocument> rules)
        {
            Document = document;
            Rules = rules;
        }

        public Document Document { get; }
        public IList<RuleInDocument> Rules { get; }
    }

    /// <summary>
    /// Tells of one deleted rule by its stored object alone, with no document or name beside it.
    /// </summary>
    public class InternalRuleDeletedEventArgs : EventArgs
    {
        public InternalRuleDeletedEventArgs(RuleInDocument rule) => Rule = rule;

        public RuleInDocument Rule { get; }
    }

    public class AllRulesDeletedEventArgs : EventArgs
    {
        public AllRulesDeletedEventArgs(Document document) => Document = document;

        public Document Document { get; }
    }

    public class RuleDeletedEventArgs : EventArgs
    {
        public RuleDeletedEventArgs(Document document, string ruleName)
        {
            Document = document;
            RuleName = ruleName;
        }

        public Document Document { get; }
        public string RuleName { get; }
    }

    public class RuleSuppressedEventArgs : EventArgs
    {
        public RuleSuppressedEventArgs(Document document, string ruleName, bool suppressed)
        {
            Document = document;
            RuleName = ruleName;
            Suppressed = suppressed;
        }

        public Document Document { get; }
        public string RuleName { get; }
        public bool Suppressed { get; }
    }
}
