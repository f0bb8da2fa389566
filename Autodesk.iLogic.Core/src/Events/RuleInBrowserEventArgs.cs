namespace Autodesk.iLogic.Core
{
    using System;
    using global::iLogic;
    using global::iLogic.RuleStorage;
    using Inventor;

    /// <summary>The question which rule object the rule browser holds for a rule of a document; the browser writes its answer in.</summary>
    public class RuleInBrowserEventArgs : EventArgs
    {
        public RuleInBrowserEventArgs(Document document, ILmiRule inputRule)
        {
            Document = document;
            InputRule = inputRule;
        }

        public Document Document { get; }
        public ILmiRule InputRule { get; }
        public RuleInDocument RuleFromBrowser { get; set; }
    }
}
