// Stand-in for the CAD host's API: raises the application's events.
namespace Inventor
{
    public class ApplicationEventsObject : ApplicationEvents
    {
        public event ApplicationEventsSink_OnCloseDocumentEventHandler OnCloseDocument;
        public event ApplicationEventsSink_OnApplicationOptionChangeEventHandler OnApplicationOptionChange;
        public event ApplicationEventsSink_OnActivateDocumentEventHandler OnActivateDocument;
        public event ApplicationEventsSink_OnDeactivateDocumentEventHandler OnDeactivateDocument;
        public event ApplicationEventsSink_OnResizeApplicationWindowEventHandler OnResizeApplicationWindow;

        internal void CloseDocument(Document document, EventTimingEnum timing)
        {
            OnCloseDocument?.Invoke((_Document)document, document.FullFileName, timing, new NameValueMapObject(), out _);
        }
    }
}
