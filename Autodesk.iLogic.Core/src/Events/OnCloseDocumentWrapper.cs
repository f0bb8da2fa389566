namespace Autodesk.iLogic.Core.InventorEvents
{
    using System;
    using Inventor;

    /// <summary>
    /// The host's document close (before and after) as a .NET event, for the editors and forms that drop what
    /// they hold of a closed document; the core's events connector tells it.
    /// </summary>
    public static class OnCloseDocumentWrapper
    {
        public static event EventHandler<CloseDocumentEventArgs> OnCloseDocument;

        internal static void Raise(Document doc, string fullDocumentName, EventTimingEnum timing) =>
            OnCloseDocument?.Invoke(null, new CloseDocumentEventArgs(doc, fullDocumentName, timing));
    }
}
