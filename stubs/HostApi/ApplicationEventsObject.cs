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
        public event ApplicationEventsSink_OnNewEditObjectEventHandler OnNewEditObject;
        public event ApplicationEventsSink_OnQuitEventHandler OnQuit;
        public event ApplicationEventsSink_OnActivateViewEventHandler OnActivateView;

        internal void CloseDocument(Document document, EventTimingEnum timing)
        {
            // The handler's handling code is dropped, so cancelling before the close does nothing
            // here, unlike the host, where that stops the close.
            OnCloseDocument?.Invoke((_Document)document, document.FullFileName, timing, new NameValueMapObject(), out _);
        }

        /// <summary>The context names the template that the document was made from, when it was.</summary>
        internal void NewDocument(Document document, EventTimingEnum timing, string templateFileName = null)
        {
            var context = new NameValueMapObject();
            if (templateFileName != null)
                context.Add("TemplateFileName", templateFileName);
            OnNewDocument?.Invoke((_Document)document, timing, context, out _);
        }

        internal void OpenDocument(Document document, EventTimingEnum timing) =>
            OnOpenDocument?.Invoke((_Document)document, document.FullFileName, timing, new NameValueMapObject(), out _);

        internal void SaveDocument(Document document, EventTimingEnum timing) =>
            OnSaveDocument?.Invoke((_Document)document, timing, new NameValueMapObject(), out _);
    }
}
