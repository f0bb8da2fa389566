using Autodesk.iLogic.Core.InventorEvents;
using Inventor;

namespace iLogic.UiBuilderConnect
{
    public partial class NonModalEventsManager
    {
        /// <summary>
        /// Hears what changes the form's document while the modeless form is open: parameter changes, document changes,
        /// saves, options, undo and redo, the user's commands, and the document's close.
        /// </summary>
        private void EventHandlersInit()
        {
            // The event source objects are kept in fields so that RemoveHandlers detaches from the
            // same objects this method attached to.
            Application app = DocumentConnector.Application;
            currentUITheme = app.ColorSchemes.ApplicationFrameColor;
            modelingEvents = app.ModelingEvents;
            applicationEvents = app.ApplicationEvents;
            userInputEvents = app.CommandManager.UserInputEvents;
            transactionEvents = app.TransactionManager.TransactionEvents;

            // Every subscription here has a matching removal in RemoveHandlers; add and remove
            // them in pairs.
            modelingEvents.OnParameterChange += ModelingEvents_OnParameterChange;
            applicationEvents.OnDocumentChange += applicationEvents_OnDocumentChange;
            applicationEvents.OnSaveDocument += applicationEvents_OnSaveDocument;
            applicationEvents.OnApplicationOptionChange += applicationEvents_OnApplicationOptionChange;
            transactionEvents.OnUndo += transactionEvents_OnUndo;
            transactionEvents.OnRedo += transactionEvents_OnRedo;
            userInputEvents.OnActivateCommand += userInputEvents_OnActivateCommand;
            userInputEvents.OnTerminateCommand += userInputEvents_OnTerminateCommand;
            OnCloseDocumentWrapper.OnCloseDocument += OnCloseDocument;
        }

        public void RemoveHandlers()
        {
            // modelingEvents doubles as the "attached" marker: null before EventHandlersInit and
            // after removal. A second call therefore does nothing. All fields are assigned before
            // any subscription, so this one check covers them all.
            if (modelingEvents == null)
            {
                return;
            }

            modelingEvents.OnParameterChange -= ModelingEvents_OnParameterChange;
            applicationEvents.OnDocumentChange -= applicationEvents_OnDocumentChange;
            applicationEvents.OnSaveDocument -= applicationEvents_OnSaveDocument;
            applicationEvents.OnApplicationOptionChange -= applicationEvents_OnApplicationOptionChange;
            transactionEvents.OnUndo -= transactionEvents_OnUndo;
            transactionEvents.OnRedo -= transactionEvents_OnRedo;
            userInputEvents.OnActivateCommand -= userInputEvents_OnActivateCommand;
            userInputEvents.OnTerminateCommand -= userInputEvents_OnTerminateCommand;
            OnCloseDocumentWrapper.OnCloseDocument -= OnCloseDocument;
            // Cleared last, after every handler is removed, so that the marker only reads
            // "detached" once detaching is complete.
            modelingEvents = null;
        }
    }
}
