// Stand-in for the CAD host's API: the application's events that add-ins listen to.
namespace Inventor
{
    /// <summary>
    /// Declares only some of Inventor's application events; OnReady and OnInitializeDocument, for
    /// example, are absent.
    /// </summary>
    public interface ApplicationEvents
    {
        event ApplicationEventsSink_OnCloseDocumentEventHandler OnCloseDocument;
        event ApplicationEventsSink_OnApplicationOptionChangeEventHandler OnApplicationOptionChange;
        event ApplicationEventsSink_OnActivateDocumentEventHandler OnActivateDocument;
        event ApplicationEventsSink_OnDeactivateDocumentEventHandler OnDeactivateDocument;
        event ApplicationEventsSink_OnResizeApplicationWindowEventHandler OnResizeApplicationWindow;
        event ApplicationEventsSink_OnNewDocumentEventHandler OnNewDocument;
        event ApplicationEventsSink_OnOpenDocumentEventHandler OnOpenDocument;
        event ApplicationEventsSink_OnSaveDocumentEventHandler OnSaveDocument;
        event ApplicationEventsSink_OnNewEditObjectEventHandler OnNewEditObject;
        event ApplicationEventsSink_OnQuitEventHandler OnQuit;
        event ApplicationEventsSink_OnActiveProjectChangedEventHandler OnActiveProjectChanged;
        event ApplicationEventsSink_OnDocumentChangeEventHandler OnDocumentChange;
        event ApplicationEventsSink_OnActivateViewEventHandler OnActivateView;
    }
}
