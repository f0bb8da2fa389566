namespace Autodesk.iLogic.Core.InventorEvents
{
    using System;
    using global::iLogic;
    using Inventor;

    /// <summary>
    /// What passes between the rule browser and the rule editors: an undo or redo that the browser reloads after,
    /// the rule that an editor holds, the document that the browser switched to.
    /// </summary>
    public static class IlogicBrowserRuleDataEvents
    {
        public static event EventHandler<BrowserReloadEventArgs> BrowserReload;
        public static event EventHandler<RuleInEditorEventArgs> RuleInEditor;
        public static event EventHandler<DocumentActivatedEventArgs> DocumentActivated;
        public static event EventHandler<RuleInBrowserEventArgs> RuleInBrowser;

        /// <summary>The browser's own object of the rule (the one its tree shows), else the rule given.</summary>
        public static ILmiRule GetRuleInBrowser(Document doc, ILmiRule rule)
        {
            var args = new RuleInBrowserEventArgs(doc, rule);
            RuleInBrowser?.Invoke(null, args);
            return (ILmiRule)args.RuleFromBrowser ?? rule;
        }

        public static void OnBrowserReload(Document doc, TransactionEventArgs transactionEventArgs, bool isUndo) =>
            BrowserReload?.Invoke(null, new BrowserReloadEventArgs(doc, transactionEventArgs, isUndo));

        /// <summary>The rule (and its document) that an editor holds; both null when none says.</summary>
        public static RuleInEditorEventArgs GetRuleInEditor()
        {
            var args = new RuleInEditorEventArgs();
            RuleInEditor?.Invoke(null, args);
            return args;
        }

        public static void OnDocumentActivated(Document doc, Func<string, ILmiRule> getRule) =>
            DocumentActivated?.Invoke(null, new DocumentActivatedEventArgs(doc, getRule));
    }
}
