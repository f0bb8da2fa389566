namespace Autodesk.iLogic.Core.InventorEvents
{
    using System;
    using global::iLogic;
    using Inventor;

    /// <summary>A document the rule browser switched to, with the browser's way to find one of its rules by name.</summary>
    public class DocumentActivatedEventArgs : EventArgs
    {
        public DocumentActivatedEventArgs(Document document, Func<string, ILmiRule> getRule)
        {
            Document = document;
            GetRule = getRule;
        }

        public Document Document { get; }
        public Func<string, ILmiRule> GetRule { get; }
    }
}
