/*
 * Carries a closing document to listeners: the document, its full file name, and whether the close
 * is about to happen or has already happened.
 */
namespace Autodesk.iLogic.Core.InventorEvents
{
    using System;
    using Inventor;

    public class CloseDocumentEventArgs : EventArgs
    {
        public CloseDocumentEventArgs(Document documentObject, string fullDocumentName, EventTimingEnum beforeOrAfter)
        {
            DocumentObject = documentObject;
            FullDocumentName = fullDocumentName;
            BeforeOrAfter = beforeOrAfter;
        }

        public Document DocumentObject { get; }
        public string FullDocumentName { get; }
        public EventTimingEnum BeforeOrAfter { get; }
    }
}
