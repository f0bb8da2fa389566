/*
 * Pairs a document with one of its rule objects, read-only as passed, for an event about whether
 * that rule was saved.
 */
namespace Autodesk.iLogic.Core.InventorEvents
{
    using System;
    using global::iLogic;
    using Inventor;

    public class RuleSavedCheckEventArgs : EventArgs
    {
        public RuleSavedCheckEventArgs(Document document, ILmiRule rule)
        {
            Document = document;
            Rule = rule;
        }

        public Document Document { get; }
        public ILmiRule Rule { get; }
    }
}
