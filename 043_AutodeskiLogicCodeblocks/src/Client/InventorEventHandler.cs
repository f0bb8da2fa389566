/*
 * Keeps the Codeblocks rule editor in step with the Inventor session by reacting to application,
 * dockable window and help events. The constructor subscribes eleven handlers and Detach removes
 * the same eleven, so the two lists must stay matched. Most handlers act only when a
 * CodeblocksWebView instance exists. They then reach the editor through its host object to prompt
 * for unsaved rule edits, clear its rule cache or end a selection in progress. A quitting flag set
 * by the quit handler makes the close handler return early during shutdown, while help, resize and
 * option events steer the panel's help topic, layout, theme and font.
 */
using System;
using Inventor;
using Autodesk.iLogic.Codeblocks.RuleEditor;
using Autodesk.iLogic.CommonUI.UI;
using System.Windows.Forms;
using Autodesk.iLogic.Common.Utility;
using Autodesk.Inventor.WebBrowser;

namespace Autodesk.iLogic.Codeblocks.Client
{
    /// <summary>
    /// Each handler assigns its out HandlingCode first, since C# requires every out parameter to be
    /// set before returning. Most report kEventHandled, while the two dockable window handlers
    /// start from kEventNotHandled.
    /// </summary>
    public class InventorEventHandler
    {
        /// <summary>
        /// The event source objects are kept in fields so Detach unsubscribes from the same
        /// instances the constructor subscribed to.
        /// </summary>
        private readonly global::Inventor.Application _inventorApp;
        private readonly ApplicationEvents _applicationEvents;
        private readonly DockableWindowsEvents _dockableWindowEvents;
        private readonly HelpEvents _helpEvents;

        /// <summary>
        /// True from a quit notification until an aborted quit resets it; while set,
        /// OnCloseDocument skips all rule prompting and cleanup.
        /// </summary>
        private bool _applicationIsQuitting = false;

        /// <summary>
        /// Listens to the application's document, edit, quit, window and option events, to the dockable windows'
        /// hide and help, and to the host's help, until Detach.
        /// </summary>
        public InventorEventHandler()
        {
            // The application is read from iLogicAddInConnector, so it must already be set when
            // this handler is constructed, or the property reads below throw.
            _inventorApp = iLogicAddInConnector.Application;
            _applicationEvents = _inventorApp.ApplicationEvents;
            _dockableWindowEvents = _inventorApp.UserInterfaceManager.DockableWindows.Events;
            _helpEvents = _inventorApp.HelpManager.HelpEvents;

            // Each += here has a matching -= in Detach; a subscription added here but not removed
            // there stays attached after Detach.
            _applicationEvents.OnActivateDocument += OnActivateDocument;
            _applicationEvents.OnDeactivateDocument += OnDeactivateDocument;
            _applicationEvents.OnNewEditObject += OnNewEditObject;
            _applicationEvents.OnSaveDocument += OnSaveDocument;
            _applicationEvents.OnCloseDocument += OnCloseDocument;
            _applicationEvents.OnQuit += OnQuitApplication;
            _applicationEvents.OnResizeApplicationWindow += OnResizeApplicationWindow;
            _applicationEvents.OnApplicationOptionChange += OnApplicationOptionChange;
            _dockableWindowEvents.OnHide += DockableWindowEvents_OnHide;
            _dockableWindowEvents.OnHelp += DockableWindowEvents_OnHelp;
            _helpEvents.OnHelp += OnApplicationHelp;
        }

        /// <summary>
        /// Removes every subscription the constructor made; after this call the instance receives
        /// no further host events.
        /// </summary>
        public void Detach()
        {
            _applicationEvents.OnActivateDocument -= OnActivateDocument;
            _applicationEvents.OnDeactivateDocument -= OnDeactivateDocument;
            _applicationEvents.OnNewEditObject -= OnNewEditObject;
            _applicationEvents.OnSaveDocument -= OnSaveDocument;
            _applicationEvents.OnCloseDocument -= OnCloseDocument;
            _applicationEvents.OnQuit -= OnQuitApplication;
            _applicationEvents.OnResizeApplicationWindow -= OnResizeApplicationWindow;
            _applicationEvents.OnApplicationOptionChange -= OnApplicationOptionChange;
            _dockableWindowEvents.OnHide -= DockableWindowEvents_OnHide;
            _dockableWindowEvents.OnHelp -= DockableWindowEvents_OnHelp;
            _helpEvents.OnHelp -= OnApplicationHelp;
        }

        /// <summary>
        /// Acts only once activation has finished, and only for assembly documents.
        /// </summary>
        private void OnActivateDocument(_Document documentObject, EventTimingEnum beforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventHandled;

            if (beforeOrAfter == EventTimingEnum.kAfter && documentObject.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                RecordComponentKeys(documentObject as AssemblyDocument);

        }

        /// <summary>
        /// For each occurrence in the assembly's Occurrences collection, asks for its reference
        /// key, Base64-encodes it and writes the occurrence name and key to the trace output;
        /// nothing is stored or returned.
        /// </summary>
        private void RecordComponentKeys(AssemblyDocument assemblyDocument)
        {
            foreach (ComponentOccurrence componentOccurrence in assemblyDocument.ComponentDefinition.Occurrences)
            {
                byte[] key = new byte[1];
                // The buffer is passed by ref, so whatever array the call leaves in key is what
                // gets encoded.
                componentOccurrence.GetReferenceKey(ref key, 0);
                string refKey = Convert.ToBase64String(key);
                System.Diagnostics.Trace.WriteLine($"name = {componentOccurrence.Name}, refKey = {refKey}");
            }
        }

        /// <summary>
        /// Runs before the document loses activation. If the editor holds a rule and its document
        /// is the one being deactivated, the user is asked to save and the rule is cleared.
        /// </summary>
        private void OnDeactivateDocument(_Document DocumentObject, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventHandled;

            if (BeforeOrAfter == EventTimingEnum.kBefore
                && CodeblocksWebView.HasInstance)
            {
                var host = CodeblocksWebView.Instance.GetHostObject();
                if (host.CurrentRule != null && DocumentObject == host.CurrentDocument)
                    host.PromptToSaveAndClearRule();
            }
        }

        /// <summary>
        /// Edit objects that are not documents give null from the as cast and are ignored.
        /// </summary>
        private void OnNewEditObject(object editObject, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventHandled;

            if (beforeOrAfter == EventTimingEnum.kBefore)
            {
                var newEditDocument = editObject as global::Inventor.Document;

                if (CodeblocksWebView.HasInstance && newEditDocument != null)
                {
                    var codeblocksHostObject = CodeblocksWebView.Instance.GetHostObject();

                    // Prompts only when a rule is open and the new edit target is a different
                    // document, for example when editing moves from an assembly with an open rule
                    // into one of its parts.
                    if (codeblocksHostObject.CurrentRule != null && codeblocksHostObject.CurrentDocument != newEditDocument)
                        codeblocksHostObject.PromptToSaveAndClearRule();
                }
            }
        }

        private void OnSaveDocument(_Document documentObject, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventHandled;

            if (beforeOrAfter == EventTimingEnum.kBefore
                && CodeblocksWebView.HasInstance)
            {
                var host = CodeblocksWebView.Instance.GetHostObject();
                // Only the save of the editor's own document is acted on; saves of other documents
                // pass through untouched.
                if (host.CurrentDocument == documentObject)
                {
                    // EnsureSaved runs on the rule cache before the host writes the file. The rule
                    // tracker is then updated with the save context and rule name, which happens
                    // only when a rule is open.
                    host.CurrentRuleCache.EnsureSaved();
                    if (host.CurrentRule != null)
                    {
                        ActiveRuleTracker.Instance.UpdateOnSaveAs(documentObject, context, host.CurrentRule.Name);
                    }
                }
            }
        }

        private void OnCloseDocument(_Document DocumentObject, string FullDocumentName, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventHandled;

            // Closes during shutdown skip everything below; see OnQuitApplication.
            if (_applicationIsQuitting)
                return;

            if (CodeblocksWebView.HasInstance)
            {
                var codeblocksWebView = CodeblocksWebView.Instance;
                var host = codeblocksWebView.GetHostObject();

                if (BeforeOrAfter == EventTimingEnum.kBefore)
                {
                    // Because && binds tighter than ||, this reads as (closing the active document
                    // while the editor's document is the active edit document, such as a part
                    // edited in place) or (closing the editor's own document), and in either case
                    // only when the rule cache has unsaved changes.
                    if ((DocumentObject == _inventorApp.ActiveDocument && host.CurrentDocument == _inventorApp.ActiveEditDocument
                         || DocumentObject == host.CurrentDocument)
                         && host.CurrentRuleCache.HasUnsavedChanges)
                    {
                        // A dirty document clears the cache without a Codeblocks prompt. A clean
                        // one asks through SavePrompts.AllowCloseDocument, and a refusal cancels
                        // the close.
                        if (host.CurrentDocument.Dirty || SavePrompts.AllowCloseDocument(host.CurrentRule.Name))
                            host.CurrentRuleCache.ClearCache();
                        else
                            HandlingCode = HandlingCodeEnum.kEventCanceled;
                    }
                }
                else if (BeforeOrAfter == EventTimingEnum.kAfter)
                {
                    // After the close, any component selection started from the panel is ended
                    // before the host drops the document.
                    if (codeblocksWebView.GetOtherHostObject().InSelectionMode)
                        host.CallEndSelectionByHost();

                    host.OnCloseDocument(DocumentObject);
                }
            }

        }

        private void OnQuitApplication(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            // Set first so the close events that follow during shutdown return early; an aborted
            // quit clears it again.
            bool quitting = BeforeOrAfter != EventTimingEnum.kAbort;
            _applicationIsQuitting = quitting;
            HandlingCode = HandlingCodeEnum.kEventHandled;

            if (CodeblocksWebView.HasInstance)
            {
                // Passes the same flag to the rule cache, so an aborted quit resets it there too.
                CodeblocksWebView.Instance.GetHostObject().CurrentRuleCache.ApplicationIsClosing = quitting;
            }
        }

        private void DockableWindowEvents_OnHide(DockableWindow dockableWindow, EventTimingEnum beforeOrAfter, NameValueMap Context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            // Other dockable windows share this event, so only the Codeblocks panel is acted on; the
            // host's own hide processing goes on for every window.
            if (beforeOrAfter == EventTimingEnum.kBefore
                && string.Equals(dockableWindow.InternalName, "CodeblocksInvBrowserView",
                    StringComparison.OrdinalIgnoreCase))
            {
                var browser = CodeblocksWebView.Instance;
                var host = browser.GetHostObject();

                // Before the panel hides, unsaved rule edits are offered for saving, then any
                // active component selection is ended.
                host.PromptToSaveRuleIfModified();

                if (browser.GetOtherHostObject().InSelectionMode)
                    host.CallEndSelectionByHost();
            }
        }

        private void ShowGeneralCodeblocksHelp()
        {
            HelpUtility.ShowHelpTopic(_inventorApp.HelpManager, "CODEBLOCKS_OVERVIEW");
        }

        /// <summary>
        /// Help on the Codeblocks panel opens the overview topic and cancels the event; help on any
        /// other dockable window leaves it kEventNotHandled. Exceptions are shown in a message box
        /// instead of reaching the host.
        /// </summary>
        private void DockableWindowEvents_OnHelp(DockableWindow DockableWindow, NameValueMap Context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            try
            {
                if (_inventorApp != null && string.Equals(DockableWindow.InternalName, "CodeblocksInvBrowserView", StringComparison.OrdinalIgnoreCase))
                {
                    ShowGeneralCodeblocksHelp();
                    handlingCode = HandlingCodeEnum.kEventCanceled;
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }


        }

        /// <summary>
        /// Cancels the host's general help when keyboard focus is on the Codeblocks browser window
        /// or any descendant of it; otherwise the code stays kEventHandled.
        /// </summary>
        private void OnApplicationHelp(NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventHandled;
            
            if (CodeblocksWebView.HasInstance)
            {
                InvWebBrowserUserControl webBrowser = CodeblocksWebView.Instance.WebBrowser;
                // A missing browser, or one without an HwndSource, skips the focus check.
                if (webBrowser?.HwndSource != null)
                {
                    IntPtr focusHandle = NativeMethods.GetFocus();
                    IntPtr codeblocksHandle = webBrowser.HwndSource.Handle;
                    if (focusHandle == codeblocksHandle || NativeMethods.IsChild(codeblocksHandle, focusHandle))
                    {
                        handlingCode = HandlingCodeEnum.kEventCanceled;
                    }
                }
            }
        }

        private void OnResizeApplicationWindow(global::Inventor.Application ApplicationObject, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventHandled;
            // Refreshes the dockable window only after the resize completes, and not when the
            // application has been minimized.
            if (BeforeOrAfter == EventTimingEnum.kAfter && _inventorApp.WindowState != WindowsSizeEnum.kMinimize && CodeblocksWebView.HasInstance)
            {
                CodeblocksWebView.Instance.UpdateCodeblocksDockableWindow();
            }
        }
        
        private void OnApplicationOptionChange(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventHandled;
            if (BeforeOrAfter == EventTimingEnum.kAfter && CodeblocksWebView.HasInstance)
            {
                // After an options change, the panel takes the current frame color scheme and the
                // display font.
                CodeblocksWebView.Instance.ActiveTheme = _inventorApp.ColorSchemes.ApplicationFrameColor;
                CodeblocksWebView.Instance.ActiveFont = CommonFormProperties.GetInventorDisplayFont(_inventorApp);
            }
        }
    }
}
