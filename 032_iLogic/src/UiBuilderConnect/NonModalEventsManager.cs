/*
 * Keeps a non-modal form in step with one document by listening to Inventor application, modeling,
 * transaction and user-input events. The constructor records the document's internal name and file
 * name, wires the handlers and registers itself on the form. After that, parameter changes,
 * iProperty edits and undo or redo refresh the form through UpdateParameter. Closing the document
 * closes the form, and command activity disables and re-enables it. Theme changes reapply the form
 * theme. A first save is tracked from its before event to its after event so that the stored file
 * name follows the new path.
 */
using System.Collections.Generic;
using Autodesk.iLogic.Core.InventorEvents;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.UiBuilder;
using Autodesk.iLogic.UiBuilderCore.Data;
using Inventor;
using iLogic.InventorEvents;

namespace iLogic.UiBuilderConnect
{
    public partial class NonModalEventsManager : NonModalEventsHandler
    {
        /// <summary>
        /// Excluded from the commands that disable the form in userInputEvents_OnActivateCommand.
        /// </summary>
        private const string MeasureCommandName = "AppMeasureDistanceCmd";

        /// <summary>
        /// Its Document is compared with the document in close and change events, and its flags
        /// report open and closing state.
        /// </summary>
        private InventorDocumentConnector DocumentConnector;

        private readonly string internalDocumentName;

        /// <summary>
        /// Empty until the document is first saved; the after-save branch then replaces it with the
        /// saved path.
        /// </summary>
        private string documentFullFileName;

        private DynamicForm DynamicForm;

        private readonly bool hasPropertyControls;

        /// <summary>
        /// Frame colour captured before an option change so the after event can tell whether the
        /// theme changed.
        /// </summary>
        private ApplicationFrameColorTypeEnum currentUITheme;

        /// <summary>
        /// When false, parameter-change and document-change events leave the form untouched; undo,
        /// redo and close are not gated by it.
        /// </summary>
        public bool RespondToChanges { get; set; }

        /// <summary>
        /// An entry is added at the before event of a first save and removed at the after or abort
        /// event of that save.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<Document, string> pendingSaveNames =
            new System.Collections.Generic.Dictionary<Document, string>();

        private ModelingEvents modelingEvents;
        private ApplicationEvents applicationEvents;
        private UserInputEvents userInputEvents;
        private TransactionEvents transactionEvents;
        /// <summary>
        /// True from the activation of a command that disabled the form until the next command
        /// terminates.
        /// </summary>
        private bool inCommand;

        /// <summary>
        /// The names are read through null-conditionals, so both are null when the connector has no
        /// document. EventHandlersInit runs before the form gets its EventsManager, and
        /// RespondToChanges is turned on last.
        /// </summary>
        internal NonModalEventsManager(InventorDocumentConnector documentConnector, DynamicForm form, bool hasPropertyControls)
        {
            this.DocumentConnector = documentConnector;
            this.internalDocumentName = documentConnector.Document?.InternalName;
            this.documentFullFileName = documentConnector.Document?.FullFileName;
            this.DynamicForm = form;
            this.hasPropertyControls = hasPropertyControls;
            EventHandlersInit();
            form.EventsManager = this;
            RespondToChanges = true;
        }

        private void CloseForm()
        {
            // The closing flag is set before the handlers are removed and the form is closed.
            DocumentConnector.DocumentIsClosing = true;
            RemoveHandlers();
            DynamicForm.SafeClose();
        }

        private void OnCloseDocument(object sender, CloseDocumentEventArgs e)
        {
            // Reacts only once the close has happened, and only for the connector's own document.
            if (e.BeforeOrAfter == EventTimingEnum.kAfter)
            {
                if (e.DocumentObject == DocumentConnector.Document)
                {
                    CloseForm();
                }
            }
        }

        private void applicationEvents_OnSaveDocument(_Document DocumentObject,
    EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            // Set handling code to ensure other handlers are called.
            HandlingCode = HandlingCodeEnum.kEventNotHandled;

            // Extract the SaveFileName from Context (may be null for a normal save).
            string intendedName = null;
            // NameValueMap is indexed from 1. The loop does not stop at a match, so if
            // SaveFileName appeared twice the last value would be kept.
            for (int i = 1; i <= Context.Count; i++)
            {
                string name = Context.Name[i];
                object value = Context[i];
                if (name == "SaveFileName")
                {
                    intendedName = value as string;
                }
            }

            // Documents are matched on both stored identifiers, and the file name must also be
            // empty. Together these limit tracking to this document while it has never been saved.
            if (BeforeOrAfter == EventTimingEnum.kBefore)
            {
                // Remember the intended name only for the first save of a document that has no file yet.
                if (((Document)DocumentObject).InternalName == internalDocumentName &&
                    DocumentObject.FullFileName == documentFullFileName &&
                    string.IsNullOrEmpty(DocumentObject.FullFileName))
                {
                    pendingSaveNames[(Document)DocumentObject] = intendedName;
                }
            }
            else if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                // A pending entry marks the save that follows a first save; later saves find no
                // entry and skip this branch.
                if (((Document)DocumentObject).InternalName == internalDocumentName &&
                    pendingSaveNames.TryGetValue((Document)DocumentObject, out string pendingName))
                {
                    // First save: take over the path the document was saved to.
                    string savedFullFileName = DocumentObject.FullFileName;
                    // If the document still has no path, the old name is kept, but the entry is
                    // removed either way.
                    if (!string.IsNullOrEmpty(savedFullFileName))
                    {
                        documentFullFileName = savedFullFileName;
                    }
                    pendingSaveNames.Remove((Document)DocumentObject);
                }
            }
            else if (BeforeOrAfter == EventTimingEnum.kAbort)
            {
                // The save was aborted: drop the remembered name.
                pendingSaveNames.Remove((Document)DocumentObject);
            }
        }

        private void applicationEvents_OnApplicationOptionChange(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            // Set handling code to ensure other handlers are called.
            HandlingCode = HandlingCodeEnum.kEventNotHandled;

            // The theme is sampled before the change so the after event can compare against it.
            if (BeforeOrAfter == EventTimingEnum.kBefore)
            {
                currentUITheme = StandardAddInServer.Instance.Application.ColorSchemes.ApplicationFrameColor;
            }
            else if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                // Reapplies the theme only if the frame colour actually changed and the form is
                // using its default theme.
                if (StandardAddInServer.Instance.Application.ColorSchemes.ApplicationFrameColor != currentUITheme &&
                    DynamicForm.IsDefaultThemeActive)
                {
                    WinFormsTheme.ApplyTheme(DynamicForm, false);
                }
            }
        }

        private void ModelingEvents_OnParameterChange(_Document DocumentObject, Inventor.Parameter Parameter,
    EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            // Set handling code to ensure other handlers are called.
            HandlingCode = HandlingCodeEnum.kEventNotHandled;

            // Check whether parameter change ends (Note: this does not mean the parameter value was actually changed).
            if (BeforeOrAfter != EventTimingEnum.kAfter)
                return;
            // The update is keyed by the changed parameter's name.
            if (!RespondToChanges)
                return;
            DynamicForm.UpdateParameter(Parameter.Name);
        }

        private void applicationEvents_OnDocumentChange(_Document DocumentObject, EventTimingEnum BeforeOrAfter,
            CommandTypesEnum ReasonsForChange, NameValueMap Context, ref HandlingCodeEnum HandlingCode)
        {
            // Set handling code to ensure other handlers are called.
            HandlingCode = HandlingCodeEnum.kEventNotHandled;

            if (BeforeOrAfter != EventTimingEnum.kAfter)
                return;
            if (!RespondToChanges)
                return;
            // Ignores changes to other documents; the reasons are a bit set, tested below for the
            // file-property-edit bit.
            if (DocumentObject != DocumentConnector.Document)
                return;

            // The document's properties may have been changed by the user
            // (Note: this does not mean the new value is actually different).
            if ((ReasonsForChange & CommandTypesEnum.kFilePropertyEditCmdType) != 0)
            {
                // The literal name "iProperty" is passed in place of a parameter name.
                DynamicForm.UpdateParameter("iProperty");
            }
        }

        private void transactionEvents_OnUndo(Transaction TransactionObject, NameValueMap Context,
            EventTimingEnum BeforeOrAfter, ref HandlingCodeEnum HandlingCode)
        {
            // Set handling code to ensure other handlers are called.
            HandlingCode = HandlingCodeEnum.kEventNotHandled;

            if (BeforeOrAfter != EventTimingEnum.kAfter)
                return;

            AfterUndoOrRedo();
        }

        private void transactionEvents_OnRedo(Transaction TransactionObject, NameValueMap Context,
            EventTimingEnum BeforeOrAfter, ref HandlingCodeEnum HandlingCode)
        {
            // Set handling code to ensure other handlers are called.
            HandlingCode = HandlingCodeEnum.kEventNotHandled;

            if (BeforeOrAfter != EventTimingEnum.kAfter)
                return;

            AfterUndoOrRedo();
        }

        /// <summary>
        /// Shared by undo and redo. If the connector no longer reports the document as open, the
        /// form is closed. Otherwise every value is refreshed by passing an empty name.
        /// </summary>
        private void AfterUndoOrRedo()
        {
            if (!DocumentConnector.DocumentIsOpen)
            {
                CloseForm();
            }
            else
            {
                DynamicForm.UpdateParameter(string.Empty);
            }
        }

        /// <summary>
        /// For example, activating "AppLocalUpdateCmd" leaves the form enabled, while any other
        /// named command that is not the measure command or a print preview disables it and sets
        /// inCommand.
        /// </summary>
        private void userInputEvents_OnActivateCommand(string CommandName, NameValueMap Context)
        {
            // Some commands must be excluded because they are triggered automatically during form initialization.
            if (!string.IsNullOrEmpty(CommandName) && CommandName != "AppLocalUpdateCmd" &&
                CommandName != MeasureCommandName &&
                !myUserInputEvents.IsPrintPreviewCommand(CommandName))
            {
                inCommand = true;
                DynamicForm.SetEnabled(false);
            }
        }

        private void userInputEvents_OnTerminateCommand(string CommandName, NameValueMap Context)
        {
            // Re-enables only when a command disabled the form and the ending command is not a
            // print preview. The flag is cleared in every case.
            if (inCommand && !myUserInputEvents.IsPrintPreviewCommand(CommandName))
            {
                DynamicForm.SetEnabled(true);
            }
            inCommand = false;
        }

        private void DialogsEnabled(object sender, DialogsEnabledEventArgs e)
        {
            // Mirrors the application's dialog-enabled state directly onto the form.
            DynamicForm.Enabled = e.Enabled;
        }
    }
}
