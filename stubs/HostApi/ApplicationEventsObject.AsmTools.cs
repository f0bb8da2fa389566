// Stand-in for the CAD host's API: the application's event after a command changed a document.
namespace Inventor
{
    public partial class ApplicationEventsObject
    {
        public event ApplicationEventsSink_OnDocumentChangeEventHandler OnDocumentChange;

        internal void DocumentChange(Document document, CommandTypesEnum reasons)
        {
            HandlingCodeEnum handlingCode = HandlingCodeEnum.kEventNotHandled;
            OnDocumentChange?.Invoke((_Document)document, EventTimingEnum.kAfter, reasons, new NameValueMapObject(), ref handlingCode);
        }
    }
}
