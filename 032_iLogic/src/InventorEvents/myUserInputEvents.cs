/*
 * Listens to the host's command and selection events for three purposes: adding naming commands to
 * part marking menus, adding an iLogic submenu to drawing context menus, and tracking command
 * boundaries for rule runs, silent opens and print preview. The handlers for command activate,
 * terminate, start and stop and for the context menu are attached in the constructor and stay
 * attached until Detach. The marking menu, double-click and pre-select handlers come and go with
 * AddHandlers and RemoveHandlers. Activating a command resets the rule-run count and error
 * disabling. Terminating one clears the rule parameter cache unless a rule is still running. When
 * a silent open that saw a local update stops, pending opens go to ApplicationEvents. Print
 * preview turns the non-modal dialogs off until another command is activated or the preview's own
 * view is passed to EnableDialogsIfRequired.
 */
using System;
using Inventor;
using Autodesk.iLogic.Runtime;
using iLogic;
using iLogic.EntityNameStorage;
using iLogic.My;
using iLogic.My.Resources;
using Autodesk.iLogic.Core;
using Autodesk.InventorAddins.Common;
using iLogic.ManagedDrawing;
using Autodesk.iLogic.CommonUI.InventorUtils;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace iLogic.InventorEvents
{
    internal class myUserInputEvents : DynamicHandler, Autodesk.iLogic.Core.UserInput
    {

        #region Local Variables

        // Events associated with application events.
        private UserInputEvents mobjUserInputEvents;

        // Application object.
        private Application m_application;

        // iLogic.
        private iLogicCentral m_iLogicCentral;


        private int n_rulesRun;  // number of active document rules that have been run since an "activate command"

        /// <summary>
        /// True from activation of the local update command until the next command terminates;
        /// WithinUpdateDuringOpen combines it with m_withinFileOpen.
        /// </summary>
        private bool m_withinLocalUpdate;
        /// <summary>
        /// Set when the silent-open command starts and cleared when it stops.
        /// </summary>
        private bool m_withinFileOpen;
        /// <summary>
        /// Current on/off state of the non-modal dialogs. It starts true, and ApplyDialogsEnabled
        /// pushes it to the dialogs and to DialogsEnabled subscribers.
        /// </summary>
        private bool m_dialogsEnabled;
        /// <summary>
        /// Records that a local update finished during the current silent open. It is reset when a
        /// silent open starts, and checked and reset when that open stops.
        /// </summary>
        private bool m_doneUpdate;
        /// <summary>
        /// The view that was active when print preview began, kept so that EnableDialogsIfRequired
        /// can tell whether a given view belongs to the preview.
        /// </summary>
        private View m_viewAssociatedWithPrintPreview;

        /// <summary>
        /// Command ID compared in OnStartCommand and OnStopCommand to detect the silent open.
        /// </summary>
        private const int FileSilentOpenCommandId = 2057;

        #endregion

        #region Double-click callback for part documents

        private void mobjUserInputEvents_OnDoubleClick(ObjectsEnumerator selectedEntities, SelectionDeviceEnum selectionDevice, MouseButtonEnum button, ShiftStateEnum shiftKeys, Point modelPosition, Point2d viewPosition, View view, NameValueMap additionalInfo, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;

            var doc = m_application.ActiveEditDocument;
            var partDoc = doc as PartDocument;
            // Only a left-button double-click while a part document is the edit target is handled.
            if (partDoc == null || button != MouseButtonEnum.kLeftMouseButton)
                return;

            // Model state member documents get no name editing on double-click.
            if (ModelStateUtils.IsModelStateMember(doc))
                return;

            // EditName is executed once for each selected graphics node whose display name
            // resolves to a stored named entity.
            foreach (object obj in selectedEntities)
            {
                GraphicsNode entityNode = obj as GraphicsNode;
                if (entityNode == null) continue;

                var entityNameStorage = new EntityNameListAttributeSet(partDoc as Document);

                string displayName = entityNode.DisplayName;

                if (entityNameStorage.GetEntity(displayName) != null)
                {
                    CommandFactory.CreateCommand("EditName").Execute();
                }
            }
        }

        private void mobjUserInputEvents_OnPreSelect(ref object preSelectEntity, out bool doHighlight, ref ObjectCollection morePreSelectEntities, SelectionDeviceEnum selectionDevice, Point modelPosition, Point2d viewPosition, View view)
        {
            // Highlighting is never turned off here; the handler only widens the pre-selection.
            doHighlight = true;
            var partDoc = m_application.ActiveEditDocument as PartDocument;
            if (partDoc == null)
            {
                return;
            }
            // Only graphics nodes are mapped back, using their DisplayName as the key into the
            // part's entity name storage.
            var entityNode = preSelectEntity as GraphicsNode;
            if (entityNode == null)
            {
                return;
            }
            var entityNameStorage = new EntityNameListAttributeSet((Document)partDoc);
            object preSelectedEntityWithName = entityNameStorage.GetEntity(entityNode.DisplayName);
            if (preSelectedEntityWithName == null)
            {
                return;
            }
            // When the host passes no collection, one is created so that the named entity can be
            // added.
            if (morePreSelectEntities == null)
            {
                //unassignedparameter will be a 'missing'
                morePreSelectEntities = m_application.TransientObjects.CreateObjectCollection();
            }
            // When the active document is an assembly and the part is only the edit target, the
            // entity is turned into a proxy through the active occurrence so that it matches
            // assembly-context geometry.
            if (m_application.ActiveDocument != partDoc)
            {
                var assemblyDoc = m_application.ActiveDocument as AssemblyDocument;
                if (assemblyDoc != null)
                {
                    object preSelectedEntityProxy;
                    assemblyDoc.ComponentDefinition.ActiveOccurrence.CreateGeometryProxy(preSelectedEntityWithName, out preSelectedEntityProxy);
                    morePreSelectEntities.Add(preSelectedEntityProxy);
                }
            }
            else
            {
                // When the part itself is the active document, the native entity is added
                // unchanged.
                morePreSelectEntities.Add(preSelectedEntityWithName);
            }
        }

        #endregion

        #region Callback functions for context menu

        /// <summary>
        /// The command events are heard from the start (rule runs are counted per command, silent opens followed,
        /// print preview hides the dialogs); the naming menus, double-clicks and pre-selection only while documents
        /// hold iLogic (AddHandlers).
        /// </summary>
        internal myUserInputEvents(Application app)
        {
            m_application = app;
            m_iLogicCentral = iLogicCentral.Instance;
            // Dialogs start enabled, so the first ordinary command finds them on and
            // EnableDialogsIfRequired returns at once.
            m_dialogsEnabled = true;
            mobjUserInputEvents = app.CommandManager.UserInputEvents;
            mobjUserInputEvents.OnActivateCommand += mobjUserInputEvents_OnActivateCommand;
            mobjUserInputEvents.OnTerminateCommand += mobjUserInputEvents_OnTerminateCommand;
            mobjUserInputEvents.OnStartCommand += mobjUserInputEvents_OnStartCommand;
            mobjUserInputEvents.OnStopCommand += mobjUserInputEvents_OnStopCommand;
            mobjUserInputEvents.OnContextMenu += mobjUserInputEvents_OnContextMenu;
        }

        /// <summary>
        /// Undoes the five subscriptions made in the constructor; it is called only from Detach.
        /// </summary>
        private void RemovePermanentHandlers()
        {
            mobjUserInputEvents.OnActivateCommand -= mobjUserInputEvents_OnActivateCommand;
            mobjUserInputEvents.OnTerminateCommand -= mobjUserInputEvents_OnTerminateCommand;
            mobjUserInputEvents.OnStartCommand -= mobjUserInputEvents_OnStartCommand;
            mobjUserInputEvents.OnStopCommand -= mobjUserInputEvents_OnStopCommand;
            mobjUserInputEvents.OnContextMenu -= mobjUserInputEvents_OnContextMenu;
        }

        /// <summary>
        /// Each call subscribes again, so calls must alternate with RemoveHandlers to avoid
        /// handlers being raised twice.
        /// </summary>
        public void AddHandlers()
        {
            mobjUserInputEvents.OnLinearMarkingMenu += mobjUserInputEvents_OnLinearMarkingMenu;
            mobjUserInputEvents.OnDoubleClick += mobjUserInputEvents_OnDoubleClick;
            mobjUserInputEvents.OnPreSelect += mobjUserInputEvents_OnPreSelect;
        }

        public void RemoveHandlers()
        {
            mobjUserInputEvents.OnLinearMarkingMenu -= mobjUserInputEvents_OnLinearMarkingMenu;
            mobjUserInputEvents.OnDoubleClick -= mobjUserInputEvents_OnDoubleClick;
            mobjUserInputEvents.OnPreSelect -= mobjUserInputEvents_OnPreSelect;
        }

        public void mobjUserInputEvents_OnLinearMarkingMenu(ObjectsEnumerator selectedEntities, SelectionDeviceEnum selectionDevice, CommandControls linearMenu, NameValueMap additionalInfo)
        {
            _Document doc;

            doc = m_application.ActiveEditDocument;

            if (doc == null) { return; }
            if (m_application.CommandManager.ActiveCommand != "AppSelectNorthwestArrowCmd") { return; }//dont show on cursor selection


            // Only part documents get naming items; for other document types the menu is left
            // untouched.
            if (doc is PartDocument partDoc)
            {
                LinearMarkingMenuForPart(partDoc, selectedEntities, linearMenu);
            }
        }

        /// <summary>
        /// Adds Assign, Delete, Edit, Show/Hide Label or Show/Hide Labels buttons according to the
        /// selection. It also deletes the menu's first control when that is a repeat entry for a
        /// naming command that does not fit the selection. strCommand names the existing control
        /// that the new buttons are placed next to.
        /// </summary>
        private void LinearMarkingMenuForPart(PartDocument doc, ObjectsEnumerator selectedEntities, CommandControls linearMenu)
        {
            ObjectTypeEnum objectType;
            object entityToName;
            bool selectionButtonsAdded = false;
            CommandControl cbc;
            string strCommand;

            // Design element documents, and edits whose active edit object is not a part document,
            // get no naming items.
            if (doc.DocumentType == DocumentTypeEnum.kDesignElementDocumentObject || !(m_application.ActiveEditObject is PartDocument))
            {
                return;
            }

            var entityNameStorage = new EntityNameListAttributeSet((Document)doc);

            // When label graphics are initialized and NamedEntityGraphics reports
            // RemovedBySketchEnv, nothing is added.
            if (entityNameStorage.LabelsGraphicsInitialized &&
                new NamedEntityGraphics(doc, null, null).RemovedBySketchEnv)
            {
                return;
            }

            // Model state members never get Assign, Delete or Edit, but they still get the label
            // visibility buttons.
            bool docIsModelStateMember = ModelStateUtils.IsModelStateMember(doc as Document);

            // Holds the native entities to name; if it is empty after the loop, the selection is
            // treated as not nameable as a group.
            HashSet<object> entitiesToName = new System.Collections.Generic.HashSet<object>();

            // nameList_Hidden takes the first entity's label visibility (true means visible, which
            // leads to a HideLabel button). nameList_OneItem stays true while every entity shares
            // that visibility. nameList_OneTypeOfEntity turns true once any face or edge, native
            // or proxy, is seen.
            bool nameList_Hidden = true;
            bool nameList_OneItem = true;
            bool nameList_OneTypeOfEntity = false;
            foreach (object entity in selectedEntities)
            {
                entityToName = null;

                // Faces, edges and vertices are named by their native object, so proxies picked in
                // an assembly context resolve to the part's own geometry.
                objectType = CadObjectUtil.GetObjectType(entity);

                switch (objectType)
                {
                    case ObjectTypeEnum.kFaceObject:
                    case ObjectTypeEnum.kEdgeObject:
                    case ObjectTypeEnum.kVertexObject:
                        entityToName = entity;
                        break;
                    case ObjectTypeEnum.kFaceProxyObject:
                        entityToName = ((FaceProxy)entity).NativeObject;
                        break;
                    case ObjectTypeEnum.kEdgeProxyObject:
                        entityToName = ((EdgeProxy)entity).NativeObject;
                        break;
                    case ObjectTypeEnum.kVertexProxyObject:
                        entityToName = ((VertexProxy)entity).NativeObject;
                        break;
                }

                // Any other object counts only as a graphics node whose display name the name
                // storage resolves to an entity; anything else rejects the whole selection.
                if (entityToName == null)
                {
                    string displayName;
                    var node = entity as GraphicsNode;
                    if (node != null)
                    {
                        displayName = node.DisplayName;
                        entityToName = entityNameStorage.GetEntity(displayName);
                    }

                    //stop name visibility check
                    if (!nameList_Hidden)
                    {
                        nameList_OneItem = false;
                    }

                    //the object isnt whitelisted for naming
                    if (entityToName == null)
                    {
                        // Emptying the set before leaving makes the code after the loop treat the
                        // selection as not nameable.
                        entitiesToName.Clear();
                        break;
                    }

                }

                // An empty or null name means the entity is still unnamed.
                string aName = entityNameStorage.GetEntityName(entityToName);

                //cannot select a named object and an unnamed object
                if (entitiesToName.Count > 0 && selectionButtonsAdded != string.IsNullOrEmpty(aName))
                {
                    // selectionButtonsAdded turns true once an unnamed entity is seen, so it must
                    // equal IsNullOrEmpty(aName) for every later entity. For example, an unnamed
                    // face followed by a named edge gives true != false, and the set is emptied.
                    entitiesToName.Clear();
                    break;
                }

                if (string.IsNullOrEmpty(aName))
                {
                   if (!selectionButtonsAdded)
                   {
                       selectionButtonsAdded = true;
                   }
                }

                //stop nameVisibility check
                if (nameList_OneItem)
                {
                    // Label visibility is compared across all entities; one mismatch removes the
                    // single Show/Hide Label button.
                    bool visible = entityNameStorage.IsLabelVisible(entityToName, null);

                    //set for first object
                    if (entitiesToName.Count == 0)
                    {
                        nameList_Hidden = visible;
                    }
                    else
                    {
                        if (nameList_Hidden != visible)
                        {
                            //we have more than one different type of object selected so no names needed.
                            nameList_OneItem = false;
                        }
                    }
                }

                entitiesToName.Add(entityToName);

                // With at least one face or edge, the buttons are anchored at
                // NotebookCreateNoteCommandName; a selection of only vertices or resolved graphics
                // nodes anchors them at UcSelectTangencyCommandName.
                switch (objectType)
                {
                    case ObjectTypeEnum.kFaceObject:
                    case ObjectTypeEnum.kEdgeObject:
                    case ObjectTypeEnum.kFaceProxyObject:
                    case ObjectTypeEnum.kEdgeProxyObject:
                        nameList_OneTypeOfEntity = true;
                        break;
                }
                
            }


            if (docIsModelStateMember)
            {
                // The first control of the menu is checked; for model state members, a repeat
                // entry for Assign, Edit or Delete Name is removed because those commands are not
                // offered.
                cbc = linearMenu[1];
                if (cbc.InternalName == AppRepeatCommandName)
                {
                    string Name = cbc.DisplayName;
                    if (Name.Contains(CommandResources.AssignName_DisplayName) || Name.Contains(CommandResources.EditName_DisplayName) || Name.Contains(CommandResources.DeleteName_DisplayName))
                    {
                        cbc.Delete();
                    }
                }
            }


            strCommand = NotebookCreateNoteCommandName;

            if (entitiesToName.Count != 0)
            {
                if (nameList_OneTypeOfEntity == false)
                {
                    strCommand = UcSelectTangencyCommandName;
                }

                // Unnamed selection: AssignName is offered, and a repeat entry for any command
                // that needs an existing name or label is removed.
                if (selectionButtonsAdded)
                {
                    if (!docIsModelStateMember)
                    {
                        linearMenu.AddButton(StandardAddInServer.Instance.GetCommandButton("AssignName").ButtonDefinition, false, true, strCommand);
                    }

                    cbc = linearMenu[1];
                    if (cbc.InternalName == AppRepeatCommandName)
                    {
                        string Name = cbc.DisplayName;
                        if (Name.Contains(CommandResources.DeleteName_DisplayName) || Name.Contains(CommandResources.EditName_DisplayName) || Name.Contains(CommandResources.HideLabel_DisplayName) || Name.Contains(CommandResources.ShowLabel_DisplayName))
                        {
                            cbc.Delete();
                        }
                    }
                }

                else
                {
                    // Named selection: DeleteName is offered, EditName only for exactly one
                    // entity, and one HideLabel or ShowLabel button when every label shares the
                    // same visibility.
                    if (!docIsModelStateMember)
                    {
                        linearMenu.AddButton(StandardAddInServer.Instance.GetCommandButton("DeleteName").ButtonDefinition, false, true, strCommand);
                    }

                    if (!docIsModelStateMember && entitiesToName.Count == 1) //Editing more than one name at a time is not possible.
                    {
                        linearMenu.AddButton(StandardAddInServer.Instance.GetCommandButton("EditName").ButtonDefinition, false, true, strCommand);
                    }

                    CommandControl setCommand;
                    if (nameList_OneItem)
                    {
                        // nameList_Hidden true means the labels are visible, so the button offered
                        // is HideLabel.
                        string name = nameList_Hidden ? "HideLabel" : "ShowLabel";
                        linearMenu.AddButton(StandardAddInServer.Instance.GetCommandButton(name).ButtonDefinition, false, true, strCommand);
                    }

                    setCommand = linearMenu[1];
                    if (setCommand.InternalName == AppRepeatCommandName)
                    {
                        string Name = setCommand.DisplayName;
                        // The repeat entry goes when visibility is mixed or when it would repeat
                        // the wrong label action; for example, with labels visible
                        // (nameList_Hidden true), a ShowLabel repeat entry is removed.
                        if (!nameList_OneItem || (Name.Contains(CommandResources.HideLabel_DisplayName) && !nameList_Hidden) || (Name.Contains(CommandResources.ShowLabel_DisplayName) & nameList_Hidden))
                        {
                            //delete command control
                            setCommand.Delete();
                        }
                    }

                }
            }
            // No selections made
            else
            {
                // With nothing selected, the global ShowLabels or HideLabels button is added when
                // the part has stored names or MigrateETONames(false) returns true.
                if (selectedEntities.Count == 0 && (entityNameStorage.GetNames().Count != 0 || entityNameStorage.MigrateETONames(false)))
                {
                    // The anchor differs between a part that is the active document and a part
                    // edited inside another document.
                    strCommand = (doc == m_application.ActiveDocument) ? HideOtherBodiesCommandName : PartNew3DSketchCommandName;
                    // The button reverses the current state: hidden labels get ShowLabels,
                    // otherwise HideLabels.
                    string name = entityNameStorage.LabelsHidden() ? "ShowLabels" : "HideLabels";
                    linearMenu.AddButton(StandardAddInServer.Instance.GetCommandButton(name).ButtonDefinition, false, true, strCommand);
                }

                // Without a nameable selection, a repeat entry for any naming or label command is
                // removed.
                cbc = linearMenu[1];
                if (cbc.InternalName == AppRepeatCommandName)
                {
                    string Name = cbc.DisplayName;

                    if (Name.Contains(CommandResources.AssignName_DisplayName) ||
                        Name.Contains(CommandResources.EditName_DisplayName) ||
                        Name.Contains(CommandResources.DeleteName_DisplayName) ||
                        Name.Contains(CommandResources.HideLabel_DisplayName) ||
                        Name.Contains(CommandResources.ShowLabel_DisplayName) ||
                        Name.Contains(CommandResources.ShowLabels_DisplayName) ||
                        Name.Contains(CommandResources.HideLabels_DisplayName))
                    {
                        cbc.Delete();
                    }
                }


            }


        }

        private void mobjUserInputEvents_OnContextMenu(SelectionDeviceEnum selectionDevice, NameValueMap additionalInfo, CommandBar commandBar)
        {

            // Only context menus raised from the graphics window are handled.
            if (selectionDevice != SelectionDeviceEnum.kGraphicsWindowSelection) { return; }

            _Document doc;

            doc = m_application.ActiveEditDocument;

            //return if our document is null or the active edit object is a sketch.
            if (doc == null || m_application.ActiveEditObject is Sketch) { return; }

            if (m_application.CommandManager.ActiveCommand != "AppSelectNorthwestArrowCmd") { return; }//dont show on cursor selection

            // Only drawings get the iLogic submenu.
            if (doc is DrawingDocument drawingDoc)
            {
                ContextMenuForDrawing(drawingDoc, commandBar);
            }
        }


        private void ContextMenuForDrawing(DrawingDocument drawingDoc, CommandBar commandBar)
        {
            var currentSelection = drawingDoc.SelectSet;

            //we have no curves selected, exit. 
            var anyCurves = false;
            foreach (var entity in currentSelection)
            {
                if (DrawingCurveCapture.EntityCanBeCaptured(entity))
                {
                    anyCurves = true;
                    break;
                }
            }
            // An empty selection, or one holding at least one capturable curve, gets the submenu;
            // a non-empty selection with no such curve gets nothing.
            if (!anyCurves && currentSelection.Count != 0)
                return;

            CommandBar iLogicBar = null;
            // The submenu bar is found by internal name; when that lookup throws, it is created
            // and later menus reuse it.
            try
            {
                iLogicBar = m_application.UserInterfaceManager.CommandBars[iLogicSubmenuInternalName];
            }
            catch
            {
                iLogicBar = m_application.UserInterfaceManager.CommandBars.Add(My.Resources.Titles.iLogic, iLogicSubmenuInternalName, CommandBarTypeEnum.kShortCutMenuCommandBar);
            }

            var cb = StandardAddInServer.Instance.GetCommandButton("DrawingGenerateCode").ButtonDefinition;
            ButtonDefinition[] defns = new ButtonDefinition[] { cb };
            // Called on every menu, whether the bar is new or reused, with the DrawingGenerateCode
            // button.
            CommandUiUtils.CommandBarEnsureButtons(iLogicBar, defns);

            // pos becomes the 1-based position of AppZoomCmd (for example 3 when it is the third
            // control) and stays 0 if it is absent; the popup is added at that position.
            var pos = 0;
            var pos1 = 1;
            foreach (CommandBarControl control in commandBar.Controls)
            {
                if (control.InternalName == "AppZoomCmd")
                {
                    pos = pos1;
                    break;
                }
                pos1 += 1;
            }
            commandBar.Controls.AddPopup(iLogicBar, pos);
        }

        #endregion

        internal Autodesk.iLogic.Core.myApplicationEvents ApplicationEvents { get; set; }


        /// <summary>
        /// True only while a local update runs inside a silent open.
        /// </summary>
        public bool WithinUpdateDuringOpen
        {
            get { return m_withinFileOpen && m_withinLocalUpdate; }
        }

        //Start of command
        private void mobjUserInputEvents_OnActivateCommand(string CommandName, NameValueMap Context)
        {
            // Every activation resets the rule-run count and clears error disabling before the
            // state for the new command is set.
            ActivateCommand();

            // Reassigned on each activation, so any other command clears the flag.
            m_withinLocalUpdate = CommandName == LocalUpdateCommandName;


            if (IsPrintPreviewCommand(CommandName))
            {
                // The view active when the preview starts is remembered so that a later check with
                // that same view can re-enable the dialogs.
                m_viewAssociatedWithPrintPreview = (m_application.ActiveView);
                DisableDialogs();
            }
            else
            {
                // Any other command turns back on dialogs that print preview turned off; if they
                // are already on, this does nothing.
                EnableDialogsIfRequired();
            }

            // Workaround to show label text of an ETO name in the part document when finishing an edit of a subassembly
            if (CommandName == "AssemblyFinishEditCmd")
            {
                var partDoc = m_application.ActiveEditDocument as PartDocument;
                if (partDoc != null)
                {
                    // Name graphics are deleted only when label graphics were initialized for the
                    // part.
                    var entityNameStore = new EntityNameListAttributeSet((Document)partDoc, m_application);
                    if (entityNameStore.LabelsGraphicsInitialized)
                    {
                        entityNameStore.DeleteAllNamesGraphics();
                    }
                }
            }
        }

        /// <summary>
        /// Internal name of the drawing context submenu bar, used both to look it up and to create
        /// it.
        /// </summary>
        internal const string iLogicSubmenuInternalName = "iLogic:DrawingContextSubmenu";
        internal const string LocalUpdateCommandName = "AppLocalUpdateCmd";

        // Used to hide iLogic's non-modal windows.
        internal const string PrintPreviewCommandName = "AppFilePrintPreviewCmd";
        internal const string PrintPreview3DCommandName = "AppFile3DPrintPreviewCmd";

        /// <summary>
        /// Internal names of host menu controls, used as anchors for added buttons or matched
        /// against repeat entries.
        /// </summary>
        internal const string NotebookCreateNoteCommandName = "NotebookCreateNoteCtxCmd";
        internal const string HideOtherBodiesCommandName = "HideOtherBodiesCtxCmd";
        internal const string UcSelectTangencyCommandName = "UcSelectTangencyCmd";
        internal const string PartNew3DSketchCommandName = "PartNew3DSketchCmd";
        internal const string AppRepeatCommandName = "AppRepeatCmd";

        //End of command
        private void mobjUserInputEvents_OnTerminateCommand(string CommandName, NameValueMap Context)
        {
            var currentpart = m_application.ActiveEditDocument as PartDocument;
            // Entity names in the browser pane are refreshed after a command in a part edit. This
            // is skipped in a flat pattern, for empty command names, for the return-previous and
            // finish-edit commands, and while the pane is hidden.
            if (currentpart != null && CommandName.Length != 0 && !(m_application.ActiveEditObject is FlatPattern) && CommandName != "AppReturnPreviousCmd" && CommandName != "AssemblyFinishEditCmd" && iLogicBrowserDialogManager.PaneIsVisible)
            {
                iLogicBrowserDialogUtils.UpdateEntityNames(m_application, currentpart);
            }

            // A local update that ends during a silent open is recorded so that stopping the open
            // can process pending documents.
            if (m_withinLocalUpdate)
            {
                m_doneUpdate = true;
            }

            m_withinLocalUpdate = false;

            TerminateCommand();
        }

        private void mobjUserInputEvents_OnStartCommand(CommandIDEnum CommandID)
        {
            // The start of a silent open resets m_doneUpdate, so updates from earlier commands are
            // not counted for it.
            if ((int)CommandID == FileSilentOpenCommandId)
            {
                m_withinFileOpen = true;
                m_doneUpdate = false;
            }
        }

        private void mobjUserInputEvents_OnStopCommand(CommandIDEnum CommandID)
        {
            if ((int)CommandID == FileSilentOpenCommandId)
            {
                //after the silent open is complete, process any pending documents that
                //needed to be run. 
                //If we have not actually done an update even though this terminate command may signal a silent open, dont run. 
                if (m_doneUpdate)
                {
                    // The finally block clears m_doneUpdate even if ProcessPendingOpens throws;
                    // the exception itself still propagates.
                    try
                    {
                        // ApplicationEvents is read once into a local so that the null check and
                        // the call use the same value.
                        var tempLocal = ApplicationEvents;
                        if (tempLocal != null)
                        {
                            tempLocal.ProcessPendingOpens();
                        }
                    }
                    finally
                    {
                        m_doneUpdate = false;
                    }
                }

                // Cleared whether or not pending opens were processed.
                m_withinFileOpen = false;
            }
        }

        public void IncrementRulesRun()
        {
            n_rulesRun += 1;
        }

        //Begin of each command that a user can do that may trigger rules
        public void ActivateCommand()
        {
            n_rulesRun = 0;              //reset for a new command
            // Clearing here and again in TerminateCommand brackets each command.
            m_iLogicCentral.ClearErrorDisabling();
        }

        //End of command that a user can do... may trigger rules. 
        public void TerminateCommand()
        {
            // While a rule is still running, error disabling and the parameter cache are kept, so
            // clearing waits for a later command end.
            if (!m_iLogicCentral.RuleIsRunning)
            {

                m_iLogicCentral.ClearErrorDisabling();
                m_iLogicCentral.RuleParamsCache.Clear();
            }
        }

        private void DisableDialogs()
        {
            m_dialogsEnabled = false;

            // The state is pushed even if the dialogs were already off.
            ApplyDialogsEnabled();
        }

        /// <summary>
        /// A null viewToCheck re-enables unconditionally, while a non-null view re-enables only
        /// when it is the view recorded at preview start. For example, if the preview began in view
        /// A, a call with view B does nothing and a call with view A turns the dialogs on and
        /// forgets A.
        /// </summary>
        internal void EnableDialogsIfRequired(View viewToCheck = null)
        {
            if (m_dialogsEnabled)
                return;
            if (viewToCheck != null && !IsViewAssociatedWithPrintPreview(viewToCheck))
                return;

            m_dialogsEnabled = true;
            m_viewAssociatedWithPrintPreview = null;

            ApplyDialogsEnabled();
        }

        internal static bool IsPrintPreviewCommand(string commandName)
        {
            return commandName == PrintPreviewCommandName || commandName == PrintPreview3DCommandName;
        }

        private bool IsViewAssociatedWithPrintPreview(View viewToCheck)
        {
            if (m_viewAssociatedWithPrintPreview == null)
                return false;
            var matches = false;
            try
            {
                // Reading Height probes whether the stored view still exists; if it throws, the
                // stored view is dropped and false is returned.
                var height = m_viewAssociatedWithPrintPreview.Height;
                matches = viewToCheck == m_viewAssociatedWithPrintPreview;
                //it exists!
            }
            catch
            {
                m_viewAssociatedWithPrintPreview = null;
            }
            return matches;
        }

        /// <summary>
        /// Raised by ApplyDialogsEnabled after the non-modal dialogs have been switched, carrying
        /// the new state.
        /// </summary>
        internal event EventHandler<DialogsEnabledEventArgs> DialogsEnabled;

        private void ApplyDialogsEnabled()
        {
            // The dialogs are switched first and subscribers are told afterwards; the null check
            // skips raising the event when nobody subscribed.
            StandardAddInServer.Instance.NonModalDlgs.EnableAll(m_dialogsEnabled);
            if (DialogsEnabled != null)
            {
                DialogsEnabled(this, new DialogsEnabledEventArgs(m_dialogsEnabled));
            }
        }

        #region Destructor 

        // Detach method should be called when the addin is being unloaded to destroy event handling objects, 
        // associated with this handler 
        public void Detach()
        {
            // Guarded so that a repeated Detach does not touch an event source that is already
            // cleared.
            if (mobjUserInputEvents != null)
            {
                RemovePermanentHandlers();
                mobjUserInputEvents = null;
            }
            m_application = null;
        }

        #endregion
    }
}
