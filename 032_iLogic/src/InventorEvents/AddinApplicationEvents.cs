/*
 * Keeps iLogic's UI in step with Inventor application, assembly and undo/redo events: it handles
 * part label graphics, the rule browser, non-modal dialogs, dialog fonts, command icons and
 * command states. AddHandlers subscribes nine handlers and RemoveHandlers unsubscribes the same
 * nine, while Detach drops only the application and assembly event sources. A flag is set before
 * an undo or redo and cleared when it finishes, and the edit-object handler reads it so label
 * visibility is left alone during those steps. The option-change handler saves font and
 * color-scheme values in its before phase and compares them in its after phase. Label graphics in
 * a part are hidden before it is saved and may be shown again after the save, depending on the
 * save context.
 */
using Autodesk.iLogic.Core.InventorEvents;
using Autodesk.iLogic.CommonUI.UI;
using Inventor;
using iLogic.EntityNameStorage;
using System;

namespace iLogic.InventorEvents
{
    class AddinApplicationEvents : DynamicHandler
    {
        Inventor.Application m_app;
        private ApplicationEvents mobjApplicationEvents;
        /// <summary>
        /// Comes from the shared iLogicCentral instance rather than from the Inventor application,
        /// so undo/redo notifications reach this class through iLogic's own transaction manager.
        /// </summary>
        private TransactionEventsManager m_transactionEvents;


        private AssemblyEvents mobjAsmEvents;

        /// <summary>
        /// True from OnBeforeUndoRedo until the matching OnUndo or OnRedo arrives; OnNewEditObject
        /// skips its label show/hide logic while it is set.
        /// </summary>
        private bool bIsUndoRedo = false;

        /// <summary>
        /// These three values are captured in the kBefore phase of an option change and read in the
        /// kAfter phase, so an after phase only sees a difference when it was preceded by its
        /// before phase.
        /// </summary>
        private string currentColorScheme;
        private string currentFontName;
        private int currentFontSize;

        /// <summary>
        /// The active edit document seen on the last non-null OnNewEditObject call, compared by
        /// reference so that non-modal dialogs are only switched when the edit document really
        /// changes.
        /// </summary>
        private Inventor.Document _previousEditDocument;

        /// <summary>
        /// Only stores the event sources; nothing is subscribed until AddHandlers is called.
        /// </summary>
        internal AddinApplicationEvents(Inventor.Application app)
        {
            m_app = app;
            mobjApplicationEvents = app.ApplicationEvents;
            mobjAsmEvents = app.AssemblyEvents;
            m_transactionEvents = Autodesk.iLogic.Core.iLogicCentral.Instance.TransactionEventsManager;
        }

        public void AddHandlers()
        {
            mobjApplicationEvents.OnApplicationOptionChange += mobjApplicationEvents_OnApplicationOptionChange;
            mobjApplicationEvents.OnDocumentChange += MobjApplicationEvents_OnDocumentChange;
            mobjApplicationEvents.OnActivateView += mobjApplicationEvents_OnActivateView;
            mobjApplicationEvents.OnNewEditObject += mobjApplicationEvents_OnNewEditObject;
            mobjApplicationEvents.OnSaveDocument += MobjApplicationEvents_OnSaveDocument;
            mobjAsmEvents.OnLoadStateChange += mobjAsmEvents_OnLoadStateChange;
            m_transactionEvents.OnBeforeUndoRedo += transactionEvents_OnBeforeUndoRedo;
            m_transactionEvents.OnUndo += transactionEvents_OnUndoRedo;
            m_transactionEvents.OnRedo += transactionEvents_OnUndoRedo;
        }

        /// <summary>
        /// Mirrors AddHandlers one for one, so a handler added there must also be removed here or
        /// it stays attached after shutdown.
        /// </summary>
        public void RemoveHandlers()
        {
            mobjApplicationEvents.OnApplicationOptionChange -= mobjApplicationEvents_OnApplicationOptionChange;
            mobjApplicationEvents.OnDocumentChange -= MobjApplicationEvents_OnDocumentChange;
            mobjApplicationEvents.OnActivateView -= mobjApplicationEvents_OnActivateView;
            mobjApplicationEvents.OnNewEditObject -= mobjApplicationEvents_OnNewEditObject;
            mobjApplicationEvents.OnSaveDocument -= MobjApplicationEvents_OnSaveDocument;
            mobjAsmEvents.OnLoadStateChange -= mobjAsmEvents_OnLoadStateChange;
            m_transactionEvents.OnBeforeUndoRedo -= transactionEvents_OnBeforeUndoRedo;
            m_transactionEvents.OnUndo -= transactionEvents_OnUndoRedo;
            m_transactionEvents.OnRedo -= transactionEvents_OnUndoRedo;
        }

        /// <summary>
        /// Clears only the application and assembly event sources; after this, AddHandlers or
        /// RemoveHandlers would dereference null, so RemoveHandlers has to run first.
        /// </summary>
        public void Detach()
        {
            mobjApplicationEvents = null;
            mobjAsmEvents = null;
        }

        /// <summary>
        /// Raised ahead of the undo or redo, so edit-object events fired while it runs see the flag
        /// set.
        /// </summary>
        private void transactionEvents_OnBeforeUndoRedo(object sender, int id)
        {
            bIsUndoRedo = true;
        }

        /// <summary>
        /// Both OnUndo and OnRedo are routed here to end the undo/redo window.
        /// </summary>
        private void transactionEvents_OnUndoRedo(object sender, TransactionEventArgs eventsArgs)
        {
            bIsUndoRedo = false;
        }

        private void mobjApplicationEvents_OnApplicationOptionChange(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            // Reported as not handled so Inventor applies the option change normally; this handler
            // only reacts to it.
            HandlingCode = HandlingCodeEnum.kEventNotHandled;

            var options = StandardAddInServer.Instance.Application.GeneralOptions;
            if (BeforeOrAfter == EventTimingEnum.kBefore)
            {
                currentColorScheme = StandardAddInServer.Instance.Application.ActiveColorScheme.Name;
                currentFontName = options.TextAppearance;
                currentFontSize = options.TextSize;
            }
            else if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                // The dialog font is reset only when the text font name or text size differs from
                // the before-phase snapshot; for example, a change from size 9 to 10 triggers it,
                // but changing only a color option does not.
                if (options.TextAppearance != currentFontName ||
                    options.TextSize != currentFontSize)
                {
                    CommonFormProperties.SetInventorDisplayFont(iLogic.StandardAddInServer.Instance.Application);
                    iLogic.StandardAddInServer.Instance.ResetDialogFont();
                }

                // A color-scheme change refreshes label graphics only when the active edit
                // document is a part; other documents are left as they are.
                if (StandardAddInServer.Instance.Application.ActiveColorScheme.Name != currentColorScheme)
                {
                    if (m_app.ActiveEditDocument is Inventor.PartDocument partDocument)
                    {
                        UpdateLabelsGraphics(partDocument);
                    }
                }
                // Command icons and shareable options are refreshed on every after phase, whatever
                // option changed.
                StandardAddInServer.Instance.ResetCommandIcons();
                StandardAddInServer.Instance.ShareableOptionsManager.Options.ReadFromInventor();
            }
        }

        private void MobjApplicationEvents_OnDocumentChange(_Document DocumentObject, EventTimingEnum BeforeOrAfter, CommandTypesEnum ReasonsForChange, NameValueMap Context, ref HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventNotHandled;

            if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                // Only shape-edit commands are inspected, and only after they complete.
                if (ReasonsForChange == CommandTypesEnum.kShapeEditCmdType)
                {
                    // Remark : The tilt and fly command will raise this event, but Context is Nothing...
                    if (Context != null)
                    {
                        // An empty context has no "InternalName" entry to read, so it is skipped
                        // along with the null case.
                        if (Context.Count > 0)
                        {
                            string commandName = (string)Context.get_Value("InternalName");
                            // Reordering features can change which named entities exist, so the
                            // name list of the active edit document is cleaned and rebuilt, and
                            // then the entity name browser is refreshed.
                            if (commandName == "Reorder Feature")
                            {
                                var entityNameStorage = new EntityNameListAttributeSet(m_app.ActiveEditDocument, m_app, null);
                                entityNameStorage.ClearDeletedNamesAndRebuild(null);
                                StandardAddInServer.Instance.EntityNameBrowserUpdate(false, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs for both phases, so command states and dialog enabling are refreshed before and
        /// after a view becomes active.
        /// </summary>
        private void mobjApplicationEvents_OnActivateView(View ViewObject, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventNotHandled;
            StandardAddInServer.Instance.UpdateCommandStates();
            StandardAddInServer.Instance.MyUserInputEvts.EnableDialogsIfRequired(ViewObject);
        }

        private void mobjApplicationEvents_OnNewEditObject(object editObject, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;

            if (beforeOrAfter != EventTimingEnum.kAfter)
                return;

            // By default the rules browser is made ready for the active document, but when the new
            // edit object is a sheet, its parent drawing is used instead.
            Inventor.Document parentDocument = iLogic.StandardAddInServer.Instance.Application.ActiveDocument;
            var editSheet = editObject as Sheet;
            if (editSheet != null)
            {
                parentDocument = editSheet.Parent as Inventor.Document;
            }

            iLogic.StandardAddInServer.Instance.EnsureRuleBrowser(parentDocument, false);

            // Labels are conditionally hidden only when the event carries context and the iLogic
            // pane is visible; the lambda passes false so hiding never marks the sketch
            // environment.
            if (context.Count > 0 && iLogicBrowserDialogManager.PaneIsVisible)
            {
                iLogicBrowserDialogUtils.ConditionallyHideLabels(m_app, (d) => SetLabelsVisibility(d, false));
            }

            // A null edit object detaches the non-modal dialogs from any document and leaves
            // _previousEditDocument unchanged.
            if (editObject == null)
            {
                StandardAddInServer.Instance.NonModalDlgs.SwitchDocument(null);
            }
            else
            {
                var activeDocument = m_app.ActiveEditDocument;

                // Skipped during undo/redo so that replayed edits do not hide or rebuild label
                // graphics.
                if (!bIsUndoRedo)
                {
                    // Entering a sketch hides the labels and marks them as removed by the sketch
                    // environment, so that showing them later does a full rebuild instead of a
                    // plain regenerate.
                    if (editObject is Inventor.Sketch)
                    {
                        var partDocument = activeDocument as Inventor.PartDocument;
                        if (partDocument != null)
                        {
                            SetLabelsVisibility(partDocument, false, true);
                        }
                    }
                    else
                    {
                        // When the edit object is the part document itself and context is present,
                        // labels are shown again.
                        if (context.Count > 0)
                        {
                            var partDocument = editObject as Inventor.PartDocument;
                            if (partDocument != null)
                            {
                                SetLabelsVisibility(partDocument, true);
                            }
                        }
                    }
                }

                if (activeDocument != null)
                {
                    // The geometry tree is rebuilt only for an active document of this one fixed
                    // subtype, and only while the iLogic pane is visible.
                    if (activeDocument.SubType == "{9C464203-9BAE-11D3-8BAD-0060B0CE6BB4}" && iLogicBrowserDialogManager.PaneIsVisible)
                    {
                        iLogicBrowserDialogUtils.GeometryTreeBuild(m_app);
                    }
                }

                // Sheet edits never switch the non-modal dialogs; for other edit objects, they
                // switch only when the active edit document differs by reference from the previous
                // one.
                if (editSheet == null)
                {
                    if (!ReferenceEquals(activeDocument, _previousEditDocument))
                    {
                        StandardAddInServer.Instance.NonModalDlgs.SwitchDocument(m_app.ActiveEditDocument);
                    }
                }

                // NameValueMap indexes from 1. The first "ActiveEditObject" entry sets the active
                // occurrence, and a value that is not a ComponentOccurrence sets it to null. If no
                // entry has that name, the previous occurrence stays.
                for (int i = 1; i <= context.Count; i++)
                {
                    if (context.get_Name(i) == "ActiveEditObject")
                    {
                        StandardAddInServer.Instance.ActiveComponentOccurrence = context[i] as Inventor.ComponentOccurrence;
                        break;
                    }
                }
                _previousEditDocument = activeDocument;
            }

            // Reached on every after-phase call, including when the edit object is null.
            StandardAddInServer.Instance.UpdateCommandStates();
        }

        private void mobjAsmEvents_OnLoadStateChange(_AssemblyDocument DocumentObject, DocumentLoadStateEnum NewLoadState, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventNotHandled;

            if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                // DisableInLWG is called only once an assembly has finished loading to the fully
                // resolved state; other load-state transitions are ignored.
                if (NewLoadState == DocumentLoadStateEnum.kFullyResolvedDocumentLoadState)
                {
                    StandardAddInServer.Instance.DisableInLWG();
                }
            }
        }

        /// <summary>
        /// Applies only to part documents. Before a save, labels are hidden. After a save with no
        /// context, they are shown again. Otherwise the first "TopLevelSaveFileName" entry decides:
        /// "Bracket.IPT" shows them (the check ignores case), while "Frame.iam" leaves them hidden.
        /// A non-empty context without that entry also leaves them hidden.
        /// </summary>
        private void MobjApplicationEvents_OnSaveDocument(_Document documentObject, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;

            if (documentObject.DocumentType == DocumentTypeEnum.kPartDocumentObject)
            {
                if (beforeOrAfter == EventTimingEnum.kBefore)
                {
                    SetLabelsVisibility(documentObject as Inventor.PartDocument, false);
                    return;
                }

                if (context.Count == 0)
                {
                    SetLabelsVisibility(documentObject as Inventor.PartDocument, true);
                }
                else
                {
                    for (int i = 1; i <= context.Count; i++)
                    {
                        if (context.get_Name(i) == "TopLevelSaveFileName")
                        {
                            if (((string)context[i]).EndsWith(".ipt", StringComparison.OrdinalIgnoreCase))
                            {
                                SetLabelsVisibility(documentObject as Inventor.PartDocument, true);
                            }
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Does nothing until the document's label graphics have been initialized. Showing
        /// regenerates the visible names, unless a sketch hid them, in which case it clears that
        /// mark and rebuilds the names fully. Hiding deletes all name graphics, and when bSketch is
        /// true it sets the sketch mark that the next show checks.
        /// </summary>
        private void SetLabelsVisibility(Inventor.PartDocument partDocument, bool bVisible, bool bSketch = false)
        {
            var entityNameStorage = new EntityNameListAttributeSet((Inventor.Document)partDocument, m_app, null);

            if (entityNameStorage.LabelsGraphicsInitialized)
            {
                var nameGraphics = new NamedEntityGraphics(partDocument, m_app, null);

                if (bVisible)
                {
                    if (nameGraphics.RemovedBySketchEnv == false)
                    {
                        entityNameStorage.GenerateVisibleNamesGraphics();
                    }
                    else
                    {
                        nameGraphics.RemovedBySketchEnv = false;
                        entityNameStorage.ClearDeletedNamesAndRebuild(null);
                    }
                }
                else
                {
                    entityNameStorage.DeleteAllNamesGraphics();

                    if (bSketch)
                    {
                        nameGraphics.RemovedBySketchEnv = true;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a fresh attribute-set wrapper on each call and lets it redraw the label graphics,
        /// for example after a color-scheme change.
        /// </summary>
        private void UpdateLabelsGraphics(Inventor.PartDocument partDocument)
        {
            var entityNameStorage = new EntityNameListAttributeSet((Inventor.Document)partDocument, m_app, null);
            entityNameStorage.UpdateLabelsGraphics();
        }


        void HideLabels(Inventor.PartDocument d) { SetLabelsVisibility(d, false); }


    }
}
