/*
 * Runs an assembly command that grounds selected component occurrences, constrains them to the
 * assembly origin and moves them to the top of the model browser. StartCommand opens the options
 * form and limits selection to occurrences. The form's buttons and check boxes update the three
 * option flags and call ExecuteCommand. ExecuteCommand gathers the selection into m_selComponents
 * and writes it with the flags as XML through CreateXMLData. SetDatafromXML rebuilds the same
 * state from that XML, and RunRequest applies the chosen steps to each stored occurrence,
 * recording failures in m_bErrorInRunRequest.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AssemblyBonusTools.My;
using Inventor;
using Microsoft.VisualBasic.CompilerServices;
using AssemblyBonusTools;

namespace AssemblyBonusTools
{
    class GroundAndRootComponentButton : SelectOccurrenceButton
    {

    #region Class Variables
        /// <summary>
        /// Created only when help is first requested, by either help handler.
        /// </summary>
        private CommandUtil m_commandUtil;
        /// <summary>
        /// Null until StartCommand finds an assembly being edited, so later form calls depend on
        /// that check having passed.
        /// </summary>
        private GroundAndRootForm m_groundAndRootForm;
        /// <summary>
        /// The three option flags come from the form's check boxes or from the saved XML, and
        /// together they choose which steps ExecuteForEachOccurrence runs.
        /// </summary>
        private bool m_bGroundAtOrigin;
        private bool m_bCreateConstraint;
        private bool m_bReposition;
        /// <summary>
        /// Holds the occurrences to process, from the live selection or from XML paths, and is
        /// cleared after every ExecuteCommand.
        /// </summary>
        private System.Collections.ArrayList m_selComponents;
    #endregion
		
        public GroundAndRootComponentButton(string DisplayName, string InternalName, CommandTypesEnum CommandType, string ClientId, string Description = "", string Tooltip = "", string StandardIconName = null, string LargeIconName = null, ButtonDisplayEnum ButtonDisplayType = ButtonDisplayEnum.kDisplayTextInLearningMode)
            : base(DisplayName, InternalName, CommandType, ClientId, Description, Tooltip, StandardIconName, LargeIconName, ButtonDisplayType, true)
        {
        }
    #region "Functions"
        /// <summary>
        /// Resolves the objects the later steps work on. A proxy selected inside a subassembly is
        /// replaced by its native occurrence, and the parent becomes the document of the proxy's
        /// parent occurrence. A top-level occurrence keeps the edited assembly as its parent.
        /// </summary>
        private void Prepare(ref ComponentOccurrence SelComponentOccurrence, ref AssemblyDocument ParentAssembly, ref ComponentOccurrence NativeComponentOccurrence, ref BrowserPane ModelBrowserPane)
        {
            AssemblyDocument EditAssembly = (AssemblyDocument)StandardAddInServer.InventorApplication.ActiveEditObject;
            if (EditAssembly == null)
            {
                // The caller checks this flag before doing any work, so setting it here skips the
                // occurrence.
                this.m_bErrorInRunRequest = true;
                return;
            }

            // Check for occurrence of proxy
            if (SelComponentOccurrence.Type == ObjectTypeEnum.kComponentOccurrenceProxyObject)
            {
                ParentAssembly = (AssemblyDocument)SelComponentOccurrence.ParentOccurrence.Definition.Document;
                if (ParentAssembly == null)
                {
                    this.m_bErrorInRunRequest = true;
                    return;
                }
                // The browser pane is looked up by a resource name and is always taken from the
                // resolved parent document, never from the top-level assembly.
                ModelBrowserPane = ParentAssembly.BrowserPanes[My.Resources.Resources.IDS_BROWSER_ARRANGEMENT];
                ComponentOccurrenceProxy SelComponentOccurrenceProxy = (ComponentOccurrenceProxy)SelComponentOccurrence;
                NativeComponentOccurrence = SelComponentOccurrenceProxy.NativeObject;
            }
            else
            {
                ParentAssembly = EditAssembly;
                ModelBrowserPane = ParentAssembly.BrowserPanes[My.Resources.Resources.IDS_BROWSER_ARRANGEMENT];
                NativeComponentOccurrence = SelComponentOccurrence;
            }
        }

        /// <summary>
        /// Moves the occurrence's browser node above the first occurrence node in the pane, so it
        /// becomes the first component listed.
        /// </summary>
        private void Reposition(ref AssemblyDocument ParentAssembly, ref ComponentOccurrence NativeComponentOccurrence, ref BrowserPane ModelBrowserPane)
        {
            BrowserNode BrowserTopNode = ModelBrowserPane.TopNode;
            NameValueMap NVMap = StandardAddInServer.InventorApplication.TransientObjects.CreateNameValueMap();
            bool depthValue = false;
            // With depth-first set to false, the node definition refers to the occurrence's own
            // node.
            NVMap.Add("DepthFirst", depthValue);
        
            BrowserNodeDefinition BrowseNodeDef = (BrowserNodeDefinition)((Document)(ModelBrowserPane.Parent)).BrowserPanes.GetNativeBrowserNodeDefinitionWithOptions(NativeComponentOccurrence, NVMap);   
            // Inventor collections are 1-based, so [1] is the first browser node that refers to
            // the occurrence.
            BrowserNode componentBrowserNode = BrowserTopNode.AllReferencedNodes(BrowseNodeDef)[1];
        
            BrowserNode ParentBrowserNode = (BrowserNode)componentBrowserNode.Parent;
            // Nodes inside a browser folder are left where they are; only nodes with a non-folder
            // parent are reordered.
            if (ParentBrowserNode != null && !(ParentBrowserNode.NativeObject is BrowserFolder))
            {
                ComponentOccurrence FirstComponentOccurrence = GetFirstOccurrenceInBrowser(BrowserTopNode);
                // When the occurrence is already first there is nothing to reorder.
                if (!(NativeComponentOccurrence == FirstComponentOccurrence))
                {
                    BrowserNodeDefinition FirstBrowseNodeDef = (BrowserNodeDefinition)((Document)(ModelBrowserPane.Parent)).BrowserPanes.GetNativeBrowserNodeDefinitionWithOptions(FirstComponentOccurrence, NVMap);   
                    // The first occurrence's node is found by its label among the top node's
                    // direct children.
                    BrowserNode FirstBrowserNode = BrowserTopNode.BrowserNodes[FirstBrowseNodeDef.Label];
                    // The true argument places the selected node before the first occurrence's
                    // node.
                    ModelBrowserPane.Reorder(FirstBrowserNode, true, componentBrowserNode);
                }
            }
        }

        /// <summary>
        /// Adds three zero-offset flush constraints that align the occurrence's origin planes with
        /// the assembly's. Any of them that fail are retried once, after the occurrence's other
        /// constraints have been suppressed.
        /// </summary>
        private void CreateRootConstraints(ref AssemblyDocument ParentAssembly, ref ComponentOccurrence NativeComponentOccurrence, ref FlushConstraint XYPlaneFlushConstraint, ref FlushConstraint XZPlaneFlushConstraint, ref FlushConstraint YZPlaneFlushConstraint)
        {
            bool bCreatedFlushConstraint = true;

            AssemblyComponentDefinition AssemblyCompDef = ParentAssembly.ComponentDefinition;
            // Origin work planes are indexed 1 = YZ, 2 = XZ and 3 = XY, for both the assembly and
            // the component definition.
            WorkPlane AssemblyXYWorkplane = AssemblyCompDef.WorkPlanes[3];
            WorkPlane AssemblyXZWorkPlane = AssemblyCompDef.WorkPlanes[2];
            WorkPlane AssemblyYZWorkPlane = AssemblyCompDef.WorkPlanes[1];

            ComponentDefinition NativeCompDef = NativeComponentOccurrence.Definition;
            WorkPlanes NativeWorkPlanes = AssemblyToolsUtil.GetWorkPlanes(ref NativeCompDef);

            WorkPlane NativeXYWorkplane = NativeWorkPlanes[3];
            WorkPlane NativeXZWorkPlane = NativeWorkPlanes[2];
            WorkPlane NativeYZWorkPlane = NativeWorkPlanes[1];

            object oProxy = null;

            // The component's planes must be turned into proxies in the occurrence's context
            // before the assembly can constrain them.
            NativeComponentOccurrence.CreateGeometryProxy(NativeXYWorkplane, out oProxy);
            WorkPlaneProxy NativeXYWorkplaneProxy = (WorkPlaneProxy)oProxy;

            NativeComponentOccurrence.CreateGeometryProxy(NativeXZWorkPlane, out oProxy);
            WorkPlaneProxy NativeXZWorkPlaneProxy = (WorkPlaneProxy)oProxy;

            NativeComponentOccurrence.CreateGeometryProxy(NativeYZWorkPlane, out oProxy);
            WorkPlaneProxy NativeYZWorkPlaneProxy = (WorkPlaneProxy)oProxy;

            // Non-short-circuit & makes all three AddFlushConstraint calls run even after one
            // fails. bCreatedFlushConstraint is always true and does not change the result.
            // Example: XY and YZ succeed but XZ fails, so the whole expression is false and the
            // retry branch runs.
            if (!(bCreatedFlushConstraint & AddFlushConstraint(AssemblyCompDef, AssemblyXYWorkplane, NativeXYWorkplaneProxy, ref XYPlaneFlushConstraint) & AddFlushConstraint(AssemblyCompDef, AssemblyXZWorkPlane, NativeXZWorkPlaneProxy, ref XZPlaneFlushConstraint) & AddFlushConstraint(AssemblyCompDef, AssemblyYZWorkPlane, NativeYZWorkPlaneProxy, ref YZPlaneFlushConstraint)))
            {
                foreach (AssemblyConstraint constraint in NativeComponentOccurrence.Constraints)
                {
                    AssemblyConstraint existingConstraint = constraint;
                    // Any of the occurrence's constraints other than the three just made is
                    // suppressed, because it may conflict with the new ones.
                    if (!(existingConstraint == XYPlaneFlushConstraint) & !(existingConstraint == XZPlaneFlushConstraint) & !(existingConstraint == YZPlaneFlushConstraint))
                    {
                        existingConstraint.Suppressed = true;
                    }
                }
                // Constraints already created stay non-null, and AddFlushConstraint skips them, so
                // in the example above only XZ is attempted again. A second failure leaves that
                // reference null.
                AddFlushConstraint(AssemblyCompDef, AssemblyXYWorkplane, NativeXYWorkplaneProxy, ref XYPlaneFlushConstraint);
                AddFlushConstraint(AssemblyCompDef, AssemblyXZWorkPlane, NativeXZWorkPlaneProxy, ref XZPlaneFlushConstraint);
                AddFlushConstraint(AssemblyCompDef, AssemblyYZWorkPlane, NativeYZWorkPlaneProxy, ref YZPlaneFlushConstraint);
            }
        }
        private void GroundAsOrigin(ref ComponentOccurrence NativeComponentOccurrence)
        {
            NativeComponentOccurrence.Grounded = true;
        }

        /// <summary>
        /// Runs the enabled steps for one occurrence: reposition, then constrain, then ground.
        /// Failures are reported through m_bErrorInRunRequest rather than thrown.
        /// </summary>
        private void ExecuteForEachOccurrence(ref ComponentOccurrence SelComponentOccurrence)
        {
            BrowserPane ModelBrowserPane = null;
            ComponentOccurrence NativeComponentOccurrence = null;
            AssemblyDocument ParentAssembly = null;
            Prepare(ref SelComponentOccurrence, ref ParentAssembly, ref NativeComponentOccurrence, ref ModelBrowserPane);
        
            // The flag is not cleared between occurrences. Once any occurrence sets it, every
            // later occurrence in the same run is skipped.
            if (!(this.m_bErrorInRunRequest | ParentAssembly == null | NativeComponentOccurrence == null | ModelBrowserPane == null))
            {
                if (m_bReposition)
                {                   
                    Reposition(ref ParentAssembly, ref NativeComponentOccurrence, ref ModelBrowserPane);
                }
            
                // The flush constraints are created even when only grounding is requested, so
                // grounding happens after the occurrence has been constrained to the origin
                // planes.
                if (m_bCreateConstraint | m_bGroundAtOrigin)
                {
                    FlushConstraint XYPlaneFlushConstraint = null;
                    FlushConstraint XZPlaneFlushConstraint = null;
                    FlushConstraint YZPlaneFlushConstraint = null;
                
                    CreateRootConstraints(ref ParentAssembly, ref NativeComponentOccurrence, ref XYPlaneFlushConstraint, ref XZPlaneFlushConstraint, ref YZPlaneFlushConstraint);
                
                    // If constraints were not asked for, those that were created are deleted,
                    // leaving only the grounding. A reference that is null because creation failed
                    // has nothing to delete.
                    if (!(m_bCreateConstraint))
                    {
                        if (XYPlaneFlushConstraint != null)
                            XYPlaneFlushConstraint.Delete();
                        if (XZPlaneFlushConstraint != null)
                            XZPlaneFlushConstraint.Delete();
                        if (YZPlaneFlushConstraint != null)
                            YZPlaneFlushConstraint.Delete();
                    }
                    if (m_bGroundAtOrigin)
                    {
                        GroundAsOrigin(ref NativeComponentOccurrence);
                    }
                }
            }
        }

        /// <summary>
        /// Processes every stored occurrence. Any exception from a step is caught and turned into
        /// the error flag, which ExecuteCommand reports.
        /// </summary>
        protected override void RunRequest()
        {

            try
            {
                // An empty selection counts as an error, so the user is told that nothing was
                // done.
                if (m_selComponents.Count <= 0)
                {
                    this.m_bErrorInRunRequest = true;
                    return;
                }
                foreach (object selComponentOccurrencey in m_selComponents)
                {
                    object selComponentOccurrence = selComponentOccurrencey;
                    ComponentOccurrence SelComponentOccurrence = null;
                    // Items in the list that are not occurrences are skipped silently.
                    if ((selComponentOccurrence is ComponentOccurrence | selComponentOccurrence is ComponentOccurrenceProxy))
                    {
                        SelComponentOccurrence = (ComponentOccurrence)selComponentOccurrence;
                        ExecuteForEachOccurrence(ref SelComponentOccurrence);
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.m_bErrorInRunRequest = true;
                ProjectData.ClearProjectError();
            }

        }

        /// <summary>
        /// Serialises the selection as occurrence path strings, plus the three flags, so that
        /// SetDatafromXML can rebuild the same state. The element names must match those read there
        /// exactly, including the "GroundAtOrgin" spelling.
        /// </summary>
        protected override void CreateXMLData()
        {
            try
            {
                var objAssToolsXMLUtil = new IAssToolsXMLUtil();
                objAssToolsXMLUtil.ICreateXMLDoc();

                foreach (ComponentOccurrence SelectedComponentOcc in m_selComponents)
                {
                    string strOccPath = this.GetOccPathString(SelectedComponentOcc);
                    // An occurrence whose path string is empty is left out of the XML and will not
                    // be processed.
                    if (strOccPath.Length > 0)
                        objAssToolsXMLUtil.IAddElement(My.Resources.Resources.IDS_XML_SELECETEDNAME, strOccPath);
                }

                // Conversions.ToString writes the booleans as "True" or "False".
                objAssToolsXMLUtil.IAddElement("GroundAtOrgin", Conversions.ToString(this.m_bGroundAtOrigin));
                objAssToolsXMLUtil.IAddElement("CreateConstraint", Conversions.ToString(this.m_bCreateConstraint));
                objAssToolsXMLUtil.IAddElement("Reposition", Conversions.ToString(this.m_bReposition));
                this.SaveXMLData(objAssToolsXMLUtil.IGetXMLString());

            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
    
        }

        /// <summary>
        /// Rebuilds m_selComponents and the flags from the saved XML by binding each path string
        /// against the active document's top-level occurrences. Paths that no longer resolve are
        /// dropped without error.
        /// </summary>
        protected override void SetDatafromXML()
        {
            try
            {
                var objAssToolsXMLUtil = new IAssToolsXMLUtil();
                objAssToolsXMLUtil.ILoadXML(this.GetXMLData());

                System.Collections.ArrayList strSelElements = objAssToolsXMLUtil.IGetElementValues(My.Resources.Resources.IDS_XML_SELECETEDNAME);

                if (strSelElements is not null)
                {
                    AssemblyDocument oAsmDoc = (AssemblyDocument)StandardAddInServer.InventorApplication.ActiveDocument;
                    if (oAsmDoc == null)
                    {
                        this.m_bErrorInRunRequest = true;
                        return;
                    }

                    ComponentOccurrences Occurrences = oAsmDoc.ComponentDefinition.Occurrences;
                    if (m_selComponents == null)
                    {
                        m_selComponents = new System.Collections.ArrayList();
                    }



                    // The list is cleared first, so the bound occurrences replace any earlier
                    // selection instead of being added to it.
                    m_selComponents.Clear();
                    foreach (object strSelElement in strSelElements)
                    {
                        string sElementValue = Conversions.ToString(strSelElement);
                        ComponentOccurrence SelOcc = null;

                        SelOcc = this.BindOccWithPathString(Occurrences, sElementValue);

                        if (SelOcc is not null)
                        {
                            m_selComponents.Add(SelOcc);
                        }
                    }
                }

                // The comparison is binary, so a flag is false only for the exact text "False".
                // For example "True" gives true, and "false" also gives true.
                m_bGroundAtOrigin = Operators.CompareString(objAssToolsXMLUtil.IGetElementValue("GroundAtOrgin"), Conversions.ToString(false), false) != 0;
                m_bCreateConstraint = Operators.CompareString(objAssToolsXMLUtil.IGetElementValue("CreateConstraint"), Conversions.ToString(false), false) != 0;
                m_bReposition = Operators.CompareString(objAssToolsXMLUtil.IGetElementValue("Reposition"), Conversions.ToString(false), false) != 0;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Every occurrence is accepted here; ObjectSelected relies only on the edit-target check
        /// to reject a selection.
        /// </summary>
        protected override bool IsValidSelection(ref ComponentOccurrence componentOccurrence)
        {
            return true;
        }

        /// <summary>
        /// Opens the options dialog only when the object being edited is an assembly document.
        /// Otherwise it shows a message and leaves the form null.
        /// </summary>
        protected override void StartCommand()
        {
            try
            {
                base.StartCommand();
                Inventor.Application InventorApplication = StandardAddInServer.InventorApplication;
                Inventor.Document oActiveDoc = (Inventor.Document)InventorApplication.ActiveEditObject;
                if (oActiveDoc is not null && oActiveDoc.Type == ObjectTypeEnum.kAssemblyDocumentObject && oActiveDoc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                {
                    m_groundAndRootForm = new GroundAndRootForm();
                    // The form is shown with Inventor's main window as its owner.
                    WrappedWindow window = new WrappedWindow((IntPtr)InventorApplication.MainFrameHWND);
                    m_groundAndRootForm.Show(window);
                    m_groundAndRootForm.GAROK += new GroundAndRootForm.GAROKEventHandler(OKClicked);
                    m_groundAndRootForm.GARCancel += new GroundAndRootForm.GARCancelEventHandler(CancelClicked);
                    m_groundAndRootForm.GARApply += new GroundAndRootForm.GARApplyEventHandler(ApplyClicked);
                    m_groundAndRootForm.GARHelp += new GroundAndRootForm.GARHelpEventHandler(HelpClicked);
                    m_groundAndRootForm.GARCheckBoxGround += new GroundAndRootForm.GARCheckBoxGroundEventHandler(CheckBoxGroundClicked);
                    m_groundAndRootForm.GARCheckBoxCreateConstraint += new GroundAndRootForm.GARCheckBoxCreateConstraintEventHandler(CheckBoxCreateConstraintClicked);
                    m_groundAndRootForm.GARCheckBoxReposition += new GroundAndRootForm.GARCheckBoxRepositionEventHandler(CheckBoxRepositionClicked);
                    m_groundAndRootForm.GARClose += new GroundAndRootForm.GARCloseEventHandler(CloseClicked);
                    // The flags start from the form's initial check box states, so the first
                    // RefreshUI matches the dialog.
                    m_bGroundAtOrigin = m_groundAndRootForm.CheckBoxGround.Checked;
                    m_bCreateConstraint = m_groundAndRootForm.CheckBoxCreateConstraint.Checked;
                    m_bReposition = m_groundAndRootForm.CheckBoxReposition.Checked;
                    m_groundAndRootForm.KeyPreview = true;

                    if (m_selComponents == null)
                    {
                        m_selComponents = new System.Collections.ArrayList();
                    }


            // The selection filter is narrowed to assembly occurrences, so the selection handlers
            // receive only occurrences.
            SelectEvents selEvents = null;
            m_Interaction.GetSelectEvents(ref selEvents);
            if (selEvents != null)
            {
                selEvents.ClearSelectionFilter();
                selEvents.AddSelectionFilter(SelectionFilterEnum.kAssemblyOccurrenceFilter);
            }

                    RefreshUI();
                }
                else
                {
                    MessageBox.Show(My.Resources.Resources.IDS_NOASMDOC, My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                MessageBox.Show(My.Resources.Resources.IDS_CANTGROUNDROOT, My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                StandardAddInServer.InventorApplication.StatusBarText = My.Resources.Resources.IDS_CANTDISPCRESUB;
                ProjectData.ClearProjectError();
            }
        }
        /// <summary>
        /// If StartCommand never created the form, Close throws on null and the catch ignores it.
        /// </summary>
        protected override void StopCommand()
        {
            try
            {
                base.StopCommand();
                m_groundAndRootForm.Close();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }
        /// <summary>
        /// Replaces m_selComponents with the occurrences and occurrence proxies currently selected.
        /// It does nothing when the interaction or the list is missing.
        /// </summary>
        private void GetSelComponents()
        {
            if (!(m_Interaction == null | m_selComponents == null))
            {
                m_selComponents.Clear();
                SelectEvents selEvent = null;
                m_Interaction.GetSelectEvents(ref selEvent);
                ObjectsEnumerator SelectSet = selEvent.SelectedEntities;
                foreach (var selObject in SelectSet)
                {
                    if (selObject is ComponentOccurrence | selObject is ComponentOccurrenceProxy)
                    {
                        m_selComponents.Add(selObject);
                    }
                }
            }
        }
        /// <summary>
        /// Snapshots the selection, records it as XML and runs the change processor on the edited
        /// assembly. It then reports and resets any error and empties the selection list.
        /// </summary>
        protected override void ExecuteCommand()
        {
            try
            {
                GetSelComponents();

                AssemblyDocument EditAssembly = (AssemblyDocument)StandardAddInServer.InventorApplication.ActiveEditObject;

                // Create the change processor if it doesn't already exist.
                if (ChangeProcessor == null)
                {
                    // The change processor is created only once and reused on later executions.
                    CreateChangeProcessor();
                }

                // Create the command string.
                CreateXMLData();

                // Hook up the event handlers.
                ConnectProcessorHandler();

                // Execute the change processor.
                ChangeProcessor.Execute(EditAssembly);

                // error occurred when not in replay mode
                if (!m_bReplay & m_bErrorInRunRequest)
                {
                    MessageBox.Show(My.Resources.Resources.IDS_CANTGROUNDROOT, My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    StandardAddInServer.InventorApplication.StatusBarText = My.Resources.Resources.IDS_CANTGROUNDROOT;
                }

                m_bErrorInRunRequest = false;
                m_selComponents.Clear();
            }
            catch (Exception ex)
            {

                ProjectData.SetProjectError(ex);
                MessageBox.Show(My.Resources.Resources.IDS_CANTGROUNDROOT, My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                StandardAddInServer.InventorApplication.StatusBarText = My.Resources.Resources.IDS_CANTGROUNDROOT;
                ProjectData.ClearProjectError();
            }
        }
        /// <summary>
        /// Enables OK and Apply when the picked occurrence is in the current edit target and at
        /// least one option is checked. An occurrence outside the edit target gets a retry prompt
        /// instead.
        /// </summary>
        protected override void ObjectSelected(object SelObject)
        {
            try
            {
                if (SelObject is not null)
                {
                    ComponentOccurrence componentOcc = (ComponentOccurrence)SelObject;
                    if (SelectedOccurrenceInEditTarget(componentOcc) && IsValidSelection(ref componentOcc))
                    {
                        m_groundAndRootForm.RefreshSelButtonImg(true);
                        m_groundAndRootForm.RefreshOKApplyButtons(m_bGroundAtOrigin | m_bCreateConstraint | m_bReposition);
                    }
                    else
                    {
                        if (MessageBox.Show(My.Resources.Resources.IDS_CANTPROSELCOMPO + "\r\n" + My.Resources.Resources.IDS_MUSTACTIVE + "\r\n" + My.Resources.Resources.IDS_RETRYSEL, My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                        {
                            // Cancel ends the command. Retry, like Cancel, clears the selection so
                            // the user can pick again.
                            StopCommand();
                        }
                        ClearSelections();
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                MessageBox.Show(My.Resources.Resources.IDS_CANTPROSELCOMPO, My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                StandardAddInServer.InventorApplication.StatusBarText = My.Resources.Resources.IDS_CANTPROSELCOMPO;
                ProjectData.ClearProjectError();
            }
        }
        protected override void ObjectUnSelected(ObjectsEnumerator UnSelectedEntities)
        {
            RefreshUI();
        }
        /// <summary>
        /// Rebuilds the selection list and enables OK and Apply only when something is selected and
        /// at least one option is checked.
        /// </summary>
        private void RefreshUI()
        {
            GetSelComponents();
            m_groundAndRootForm.RefreshSelButtonImg(m_selComponents.Count > 0);
            m_groundAndRootForm.RefreshOKApplyButtons(m_selComponents.Count > 0 & (m_bGroundAtOrigin | m_bCreateConstraint | m_bReposition));
        }
        /// <summary>
        /// Scans only the top node's direct children and returns the first one whose native object
        /// is a component occurrence. It returns null when there is none.
        /// </summary>
        private ComponentOccurrence GetFirstOccurrenceInBrowser(BrowserNode BrowserTopNode)
        {
            try
            {
                ComponentOccurrence componentOccurrence = null;
                foreach (BrowserNode node in BrowserTopNode.BrowserNodes)
                {
                    try
                    {
                        if (node.BrowserNodeDefinition is not null && node.BrowserNodeDefinition.Type == ObjectTypeEnum.kNativeBrowserNodeDefinitionObject)
                        {
                            NativeBrowserNodeDefinition BrowseNodeDef = (NativeBrowserNodeDefinition)node.BrowserNodeDefinition;
                            if (BrowseNodeDef.NativeObject is ComponentOccurrence)
                            {
                                componentOccurrence = (ComponentOccurrence)BrowseNodeDef.NativeObject;
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A node that throws while being inspected is skipped and the scan
                        // continues.
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                }
                return componentOccurrence;
            }
            catch (Exception ex1)
            {
                ProjectData.SetProjectError(ex1);
                throw;
            }
        }
        
        /// <summary>
        /// Adds a flush constraint only when the reference is still null, and returns true only
        /// when the new constraint is healthy. A constraint with an error or inconsistent health
        /// status is deleted, and the reference goes back to null so a later call can retry it. A
        /// non-null reference makes the call return false without any change.
        /// </summary>
        private bool AddFlushConstraint(AssemblyComponentDefinition ParentAssemblyCompDef, object FlushEntityOne, object FlushEntityTwo, ref FlushConstraint FlushConstraint)
        {
            bool result;
            if (FlushConstraint == null)
            {
                FlushConstraint = ParentAssemblyCompDef.Constraints.AddFlushConstraint(FlushEntityOne, FlushEntityTwo, 0, Type.Missing, Type.Missing);
                if (FlushConstraint.HealthStatus == HealthStatusEnum.kInconsistentHealth | FlushConstraint.HealthStatus == HealthStatusEnum.kInErrorHealth)
                {
                    FlushConstraint.Delete();
                    FlushConstraint = null;
                    result = false;
                }
                else
                    result = true;
            }
            else
                result = false;
            return result;
        }

        /// <summary>
        /// Shows the command's help topic and marks the event handled, so Inventor does not run its
        /// own help handling.
        /// </summary>
        protected override void InteractionOnHelp(EventTimingEnum beforeOrAfter, NameValueMap context, ref HandlingCodeEnum handlingCode)
        {
            try
            {
                if (m_commandUtil == null) { m_commandUtil = new CommandUtil(); }
                Control window = Control.FromHandle((IntPtr)StandardAddInServer.InventorApplication.MainFrameHWND);
                StandardAddInServer.InventorApplication.HelpManager.DisplayHelpTopic(m_commandUtil.HelpFileName, My.Resources.Resources.IDS_HTML_GROUNDANDROOT);
                handlingCode = HandlingCodeEnum.kEventHandled;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }
        /// <summary>
        /// Clears Inventor's selection and disables the form's selection image and its OK and Apply
        /// buttons. The form part is skipped when no form exists.
        /// </summary>
        private void ClearSelections()
        {
            if (m_Interaction is not null)
            {
                SelectEvents selEvent = null;
                m_Interaction.GetSelectEvents(ref selEvent);
                if (selEvent is not null)
                {

            selEvent.ResetSelections();
                    if (m_groundAndRootForm is not null)
                    {
                        m_groundAndRootForm.RefreshSelButtonImg(false);
                        m_groundAndRootForm.RefreshOKApplyButtons(false);
                    }

                }
            }
        }

        private void HelpClicked()
        {
            try
            {
                if (m_commandUtil == null) m_commandUtil = new CommandUtil();
                StandardAddInServer.InventorApplication.HelpManager.DisplayHelpTopic(m_commandUtil.HelpFileName, My.Resources.Resources.IDS_HTML_GROUNDANDROOT);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }
        private void OKClicked()
        {
            ExecuteCommand();
        }
        private void CancelClicked()
        {
        }
        /// <summary>
        /// Apply keeps the dialog open and clears the selection so the next set of occurrences can
        /// be picked.
        /// </summary>
        private void ApplyClicked()
        {
            ExecuteCommand();
            ClearSelections();
        }
        /// <summary>
        /// Each check box handler stores its flag and then recalculates whether OK and Apply are
        /// allowed.
        /// </summary>
        private void CheckBoxGroundClicked(bool bChecked)
        {
            m_bGroundAtOrigin = bChecked;
            RefreshUI();
        }
        private void CheckBoxCreateConstraintClicked(bool bChecked)
        {
            m_bCreateConstraint = bChecked;
            RefreshUI();
        }
        private void CheckBoxRepositionClicked(bool bChecked)
        {
            m_bReposition = bChecked;
            RefreshUI();
        }

        /// <summary>
        /// Stops the command only while it is running, so calling this again does not stop it a
        /// second time.
        /// </summary>
        private void CloseClicked()
        {
            ClearSelections();
            if (m_CommandIsRunning)
            {
                StopCommand();
            }
        }
    #endregion

        /// <summary>
        /// Moves the unselect and help handlers when the interaction object is replaced. Delegates
        /// made from the same method and instance compare equal, so the removals succeed even
        /// though new delegate objects are created. The setter is synchronized on this instance.
        /// </summary>
        protected override Interaction m_Interaction
        {
            get => base.m_Interaction;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                Interaction.ObjectUnSelectedEventHandler ObjectUnSelectedDelegate = ObjectUnSelected;
                Interaction.InteractionOnHelpEventHandler InteractionOnHelpDelegate = InteractionOnHelp;

                // Unsubscribe from any events on the old object.
                Interaction interactionObj = base.m_Interaction;
                if (interactionObj != null)
                {
                    interactionObj.ObjectUnSelected -= ObjectUnSelectedDelegate;
                    interactionObj.InteractionOnHelp -= InteractionOnHelpDelegate;
                }

                // Update the object reference.
                base.m_Interaction = value;

                // Subscribe to events on the new object.
                interactionObj = base.m_Interaction;
                if (interactionObj != null)
                {
                    interactionObj.ObjectUnSelected += ObjectUnSelectedDelegate;
                    interactionObj.InteractionOnHelp += InteractionOnHelpDelegate;
                }
            }
        }
    }
}
