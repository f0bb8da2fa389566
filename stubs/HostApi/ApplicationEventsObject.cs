// Stand-in for the CAD host's API: raises the application's events (document new, open, save, close).
namespace Inventor
{
    public partial class ApplicationEventsObject : ApplicationEvents
    {
        public event ApplicationEventsSink_OnCloseDocumentEventHandler OnCloseDocument;
        public event ApplicationEventsSink_OnApplicationOptionChangeEventHandler OnApplicationOptionChange;
        public event ApplicationEventsSink_OnActivateDocumentEventHandler OnActivateDocument;
        public event ApplicationEventsSink_OnDeactivateDocumentEventHandler OnDeactivateDocument;
        public event ApplicationEventsSink_OnResizeApplicationWindowEventHandler OnResizeApplicationWindow;
        public event ApplicationEventsSink_OnNewDocumentEventHandler OnNewDocument;
        public event ApplicationEventsSink_OnOpenDocumentEventHandler OnOpenDocument;
        public event ApplicationEventsSink_OnSaveDocumentEventHandler OnSaveDocument;

        internal void CloseDocument(Document document, EventTimingEnum timing)
        {
            OnCloseDocument?.Invoke((_Document)document, document.FullFileName, timing, new NameValueMapObject(), out _);
        }

        internal void NewDocument(Document document, EventTimingEnum timing) =>
            OnNewDocument?.Invoke((_Document)document, timing, new NameValueMapObject(), out _);

        internal void OpenDocument(Document document, EventTimingEnum timing) =>
            OnOpenDocument?.Invoke((_Document)document, document.FullFileName, timing, new NameValueMapObject(), out _);

        internal void SaveDocument(Document document, EventTimingEnum timing) =>
            OnSaveDocument?.Invoke((_Document)document, timing, new NameValueMapObject(), out _);
    }
}
