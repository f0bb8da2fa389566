/*
 * Lists the DOF counts of the components in the assembly being edited, then shows and optionally
 * animates those DOF for the rows the user selects. StartCommand opens a modeless form and wires
 * its Perform, Finished, Refresh and Help events to this class. RefreshCommand fills the list and
 * records the document, and RunRequest reads the form's selected rows to show glyphs and highlight
 * them. Three pieces of state are shared across these calls: the recorded document, the collection
 * of occurrences with glyphs on and the highlight set. ClearUp undoes them on stop or refresh, and
 * the highlight set is created only by RefreshCommand, so a refresh must come before a run.
 */
using Inventor;
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using AssemblyBonusTools.My;
using Resources = AssemblyBonusTools.My.Resources;
using System.Threading;
using System.Collections;

namespace AssemblyBonusTools
{
    class DOFAnalysisButton : Button
	{
        
        #region Members
		/// <summary>
		/// Modeless form whose list view holds one row per occurrence: text is the occurrence name
		/// plus an optional tag suffix, Tag is that suffix, and two subitems carry the translation
		/// and rotation counts.
		/// </summary>
		private DOFAnalysisForm m_DOFAnalysisForm;
		/// <summary>
		/// Created from the document in RefreshCommand, cleared and refilled with the selected
		/// occurrences by RunRequest, and cleared and dropped by ClearUp.
		/// </summary>
		private HighlightSet m_HighlightSet;
		/// <summary>
		/// Occurrences whose ShowDegreesOfFreedom was set by RunRequest, kept so ClearDOFCompOn can
		/// switch them off again; it is a 1-based VB Collection.
		/// </summary>
		private Collection m_OccurrencesWithDOFOn;
		/// <summary>
		/// Document the list was built from; when it is null, ClearUp and ClearDOFCompOn do
		/// nothing.
		/// </summary>
		private AssemblyDocument m_LatestActiveDocument;
		/// <summary>
		/// Created on first use in LinkHelp and only read for its help file name.
		/// </summary>
		private CommandUtil m_DOFUtil;
        #endregion

		#region Button Override
		/// <summary>
		/// All arguments pass straight to the base; starting with an empty collection and no
		/// recorded document keeps ClearUp inert until the first refresh.
		/// </summary>
		public DOFAnalysisButton(string DisplayName, string InternalName, CommandTypesEnum CommandType, string ClientId, string Description = "", string Tooltip = "", string StandardIconName = null, string LargeIconName = null, ButtonDisplayEnum ButtonDisplayType = ButtonDisplayEnum.kDisplayTextInLearningMode) : base(DisplayName, InternalName, CommandType, ClientId, Description, Tooltip, StandardIconName, LargeIconName, ButtonDisplayType)
		{
			m_OccurrencesWithDOFOn = new Collection();
			m_LatestActiveDocument = null;
		}
		/// <summary>
		/// Pressing the button while a session runs stops it, closing the form, and then opens a
		/// fresh one; any exception is recorded and cleared, so nothing reaches Inventor.
		/// </summary>
		protected override void ButtonDefinition_OnExecute(NameValueMap Context)
		{
			try
			{
				if (m_CommandIsRunning) {
					StopCommand();
				}
				StartCommand();
			}
			catch (Exception e)
			{
                ProjectData.SetProjectError(e);
				ProjectData.ClearProjectError();
			}
		}
		protected override void StartCommand()
		{
			try
			{
				Inventor.Application InventorApplication = StandardAddInServer.InventorApplication;
				Inventor.Document oDocument = (Inventor.Document)InventorApplication.ActiveEditObject;
				// Both the object type and the document type must be assembly; anything else,
				// including a null edit object, only shows a warning.
				if (oDocument != null && oDocument.Type == ObjectTypeEnum.kAssemblyDocumentObject && oDocument.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject) {
					base.StartCommand();
					m_DOFAnalysisForm = new DOFAnalysisForm();
					m_DOFAnalysisForm.DOFAnalysisPerform += ExecuteCommand;
					m_DOFAnalysisForm.DOFAnalysisFinished += StopCommand;
					m_DOFAnalysisForm.DOFAnalysisRefresh += RefreshCommand;
					m_DOFAnalysisForm.DOFAnalysisHelp += LinkHelp;
					// Wraps Inventor's main frame handle so the form is shown as an owned window
					// of Inventor.
					WrappedWindow oWindow = new WrappedWindow(new IntPtr(InventorApplication.MainFrameHWND));
					m_DOFAnalysisForm.Show(oWindow);
					m_Interaction.DisableSelection();
					// KeyPreview lets the form see key presses before its child controls do.
					m_DOFAnalysisForm.KeyPreview = true;
				}
				else {
					MessageBox.Show(Resources.Resources.IDS_NOASMDOC, Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
			catch (Exception e)
			{
                ProjectData.SetProjectError(e);
				Exception ex = e;
                MessageBox.Show(Resources.Resources.IDS_CANTDISPDOF, Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                StandardAddInServer.InventorApplication.StatusBarText = Resources.Resources.IDS_CANTDISPDOF;
                ProjectData.ClearProjectError();
			}
		}
		protected void LinkHelp()
		{
			try
			{
				if (m_DOFUtil == null) {
					m_DOFUtil = new CommandUtil();
				}

                // Opens the DOF analysis topic in the help file named by the utility.
                StandardAddInServer.InventorApplication.HelpManager.DisplayHelpTopic(m_DOFUtil.HelpFileName, Resources.Resources.IDS_HTML_DOFANA);
                
			}
			catch (Exception e)
			{
                ProjectData.SetProjectError(e);
				ProjectData.ClearProjectError();
			}
		}
		/// <summary>
		/// Serializes the tool's XML and stores the string through the base class; ExecuteCommand
		/// calls this just before executing the change processor.
		/// </summary>
		protected override void CreateXMLData()
		{
			try
			{
				IAssToolsXMLUtil xmlUtil = new IAssToolsXMLUtil();
				xmlUtil.ICreateXMLDoc();
				SaveXMLData(xmlUtil.IGetXMLString());
			}
			catch (Exception e)
			{
                ProjectData.SetProjectError(e);
				ProjectData.ClearProjectError();
			}
		}
		/// <summary>
		/// Loads the stored XML string back into a new utility instance; failures are swallowed.
		/// </summary>
		protected override void SetDatafromXML()
		{
			try
			{
				IAssToolsXMLUtil xmlUtil = new IAssToolsXMLUtil();
				xmlUtil.ILoadXML(GetXMLData());
			}
			catch (Exception e)
			{
                ProjectData.SetProjectError(e);
				ProjectData.ClearProjectError();
			}
		}
		protected override void RunRequest()
		{
			Inventor.Application InventorApplication = StandardAddInServer.InventorApplication;
			AssemblyDocument asmDoc = (AssemblyDocument)InventorApplication.ActiveEditObject;
			// The flag is read by ExecuteCommand after Execute returns, which shows one warning
			// and resets it.
			if (asmDoc == null) {
				m_bErrorInRunRequest = true;
				return;
			}
			ComponentOccurrences oOccs;
			// During in-place editing, names are resolved among the active occurrence's
			// sub-occurrences, matching how RefreshCommand built the list, so the row names can be
			// found again.
			if (asmDoc.ComponentDefinition.ActiveOccurrence != null) {
				oOccs = (ComponentOccurrences)asmDoc.ComponentDefinition.ActiveOccurrence.SubOccurrences;
			}
			else {
				oOccs = asmDoc.ComponentDefinition.Occurrences;
			}
			TransientGeometry oTG = InventorApplication.TransientGeometry;
			// Switches off glyphs from the previous run before the collection is replaced.
			ClearDOFCompOn();
			m_OccurrencesWithDOFOn = new Collection();
			int i;
			var listView = m_DOFAnalysisForm.lsvComponents;
			IEnumerator selComp = listView.SelectedIndices.GetEnumerator();
			while (selComp.MoveNext()) {
				i = Conversions.ToInteger(selComp.Current);
				ListViewItem item = listView.Items[i];
				string sCompname = item.Text;
				string strCompCompareTag = Conversions.ToString(item.Tag);
				// Strips the tag suffix to get the real occurrence name, e.g. text "Bolt:1[A]"
				// with tag "[A]" gives LastIndexOf 6, and Remove(6) leaves "Bolt:1".
				if (!string.IsNullOrEmpty(strCompCompareTag)) {
					int iLength = sCompname.LastIndexOf(strCompCompareTag);
					sCompname = sCompname.Remove(iLength);
				}
				ComponentOccurrence oCO = oOccs.get_ItemByName(sCompname);
				m_OccurrencesWithDOFOn.Add(oCO);
				oCO.ShowDegreesOfFreedom = true;
				// The single & evaluates IsValidDOFVComp even when Animate is unchecked; only
				// non-adaptive, non-flexible rows are animated.
				if (m_DOFAnalysisForm.Animate.Checked & IsValidDOFVComp(ref oCO, ref strCompCompareTag)) {
					//Animate the component wrt to it's Translation and Rotation DOF Values
					string sTCount = "";
					string sRCount = "";
					ObjectsEnumerator oNV = null;
					ObjectsEnumerator oRV = null;
					Point pCenter = null;
					GetCompDOFValue(ref oCO, ref strCompCompareTag, ref sTCount, ref oNV, ref sRCount, ref oRV, ref pCenter);
					try {
						Matrix orgMT = oCO.Transformation;
						Inventor.View oView = InventorApplication.ActiveView;
						Vector oV = null;
						// Each translation vector gives five frames at 0, 1/4, 1/2, 3/4 and all of
						// the vector, e.g. vector (2,0,0) gives x offsets 0, 0.5, 1, 1.5 and 2
						// from the current placement.
						foreach (Vector oV_loopVariable in oNV) {
							oV = oV_loopVariable;
							Matrix[] TMatrix = new Matrix[5];
							TMatrix[0] = oCO.Transformation;
							int i1 = 1;

							do {
								Vector Vm = oTG.CreateVector(oV.X, oV.Y, oV.Z);
								Vm.ScaleBy(i1 / 4.0);
								Matrix MM = oTG.CreateMatrix();
								MM.SetTranslation(Vm);
								TMatrix[i1] = oCO.Transformation;
								TMatrix[i1].TransformBy(MM);
								i1 += 1;
							} while (i1 <= 4);
							// Plays frames 0→4 then 4→0, three times, with a 25 ms pause per
							// frame: 30 frames, about 750 ms of sleep per vector.
							i1 = 1;
							do {
								int j1 = 0;
								do {
									oCO.SetTransformWithoutConstraints(TMatrix[j1]);
									oView.Update();
									Thread.Sleep(25);
									j1 += 1;
								} while (j1 <= 4);
								j1 = 4;
								do {
									oCO.SetTransformWithoutConstraints(TMatrix[j1]);
									oView.Update();
									Thread.Sleep(25);
									j1 -= 1;
								} while (j1 >= 0);
								i1 += 1;
							} while (i1 <= 3);
							// Restores the placement saved before animating, since
							// SetTransformWithoutConstraints moved the occurrence.
							oCO.Transformation = orgMT;
						}
						Vector oV1 = null;
						// Rotation frames turn about each free axis through the DOF center point
						// in steps of 5.625°, 11.25°, 16.875° and 22.5°, built on the restored
						// transformation.
						foreach (Vector oV1_loopVariable in oRV) {
							oV1 = oV1_loopVariable;
							Matrix[] TMatrix = new Matrix[5];
							TMatrix[0] = orgMT;
							int i1 = 1;
							do {
								Matrix MM = oTG.CreateMatrix();
								MM.SetToRotation((22.5 * Math.PI / 180) * (i1 / 4.0), oV1, pCenter);
								TMatrix[i1] = oCO.Transformation;
								TMatrix[i1].TransformBy(MM);
								i1 += 1;
							} while (i1 <= 4);
							i1 = 1;
							do {
								int j1 = 0;
								do {
									oCO.SetTransformWithoutConstraints(TMatrix[j1]);
									oView.Update();
									Thread.Sleep(25);
									j1 += 1;
								} while (j1 <= 4);
								j1 = 4;
								do {
									oCO.SetTransformWithoutConstraints(TMatrix[j1]);
									oView.Update();
									Thread.Sleep(25);
									j1 -= 1;
								} while (j1 >= 0);
								i1 += 1;
							} while (i1 <= 3);
							oCO.Transformation = orgMT;
						}
					}
					catch (Exception ex) {
                        ProjectData.SetProjectError(ex);
						Exception e = ex;
						m_bErrorInRunRequest = true;
						ProjectData.ClearProjectError();
					}
				}
			}
			// Second pass over the selection: the highlight set is emptied and then holds exactly
			// the currently selected occurrences.
			m_HighlightSet.Clear();
			IEnumerator selID = listView.SelectedIndices.GetEnumerator();
			while (selID.MoveNext()) {
				i = Conversions.ToInteger(selID.Current);
				ListViewItem selectedItem = listView.Items[i];
				string sCompname = selectedItem.Text;
				string strCompCompareTag = Conversions.ToString(selectedItem.Tag);
				if (!string.IsNullOrEmpty(strCompCompareTag)) {
					int iLength = sCompname.LastIndexOf(strCompCompareTag);
					sCompname = sCompname.Remove(iLength);
				}
                ComponentOccurrence oCO = oOccs.get_ItemByName(sCompname);
				m_HighlightSet.AddItem(oCO);
			}
		}
		protected override void ExecuteCommand()
		{
			try
			{
				Inventor.Application InventorApplication = StandardAddInServer.InventorApplication;
				Inventor.Document oDocument = (Inventor.Document)InventorApplication.ActiveEditObject;
				if (oDocument != null && oDocument.Type == ObjectTypeEnum.kAssemblyDocumentObject && oDocument.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject) {
					AssemblyDocument asmDoc = (AssemblyDocument)InventorApplication.ActiveEditObject;
					// The change processor is created only on the first run and reused afterwards.
					if (ChangeProcessor == null) {
						CreateChangeProcessor();
					}
					//STEP2: Generate the XML data
					CreateXMLData();
					//STEP3: Connect the Change processor event handler
					ConnectProcessorHandler();
					//STEP4: Then Execute
					ChangeProcessor.Execute(asmDoc);
					if (m_bErrorInRunRequest) {
						Microsoft.VisualBasic.Interaction.MsgBox(Resources.Resources.IDS_CANTPERFDOF, MsgBoxStyle.Exclamation);
						m_bErrorInRunRequest = false;
					}
				}
				else {
					MessageBox.Show(Resources.Resources.IDS_NOASMDOC, Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
			catch (Exception e)
			{
				ProjectData.SetProjectError(e);
				Microsoft.VisualBasic.Interaction.MsgBox(Resources.Resources.IDS_CANTPERFDOF, MsgBoxStyle.Exclamation);
				ProjectData.ClearProjectError();
			}
		}
		/// <summary>
		/// Base stop runs first; the form is then closed unless it is already closing.
		/// </summary>
		protected override void StopCommand()
		{
			try
			{
				base.StopCommand();
                if (!m_DOFAnalysisForm.IsClosing) {
					// Detaches Finished before closing so that a Finished event raised by the
					// close cannot re-enter StopCommand.
					m_DOFAnalysisForm.DOFAnalysisFinished -= StopCommand;
					m_DOFAnalysisForm.Close();
				}
				ClearUp();
			}
			catch (Exception e)
			{
                ProjectData.SetProjectError(e);
				ProjectData.ClearProjectError();
			}
		}
		#endregion 

		#region Custom
		/// <summary>
		/// Acts only when a document was recorded: it removes the glyphs, forgets the document and
		/// clears and drops the highlight set.
		/// </summary>
		private void ClearUp()
		{
			if (m_LatestActiveDocument != null) {
				ClearDOFCompOn();
				m_LatestActiveDocument = null;
				if (m_HighlightSet != null) {
					m_HighlightSet.Clear();
					m_HighlightSet = null;
				}
			}
		}
		private void ClearDOFCompOn()
		{
			if (m_LatestActiveDocument != null) {
				//This check is done because there has been a user evnet which has changed the assembly
				//By clicking on ESC we clear the DOF CompOccr2 display
				if (m_LatestActiveDocument.Equals(StandardAddInServer.InventorApplication.ActiveDocument)) {
                    int count = m_OccurrencesWithDOFOn.Count;
					// The loop runs 1 through Count because the VB Collection is 1-based.
					for (int i = 1; i <= count; i++) {
						((ComponentOccurrence)m_OccurrencesWithDOFOn[i]).ShowDegreesOfFreedom = false;
					}
				}
				//As Inventor API Assigns Null to Objects(AssemblyDocumentObject) this is done to avoid dereferencing problem
				//of ComponentOccurrence
				m_OccurrencesWithDOFOn.Clear();
			}
		}
		/// <summary>
		/// Clears the rows and prior display state before rebuilding, so repeated refreshes never
		/// stack glyphs or highlights.
		/// </summary>
		private void RefreshCommand()
		{
			try
			{
				m_DOFAnalysisForm.lsvComponents.Items.Clear();
				ClearUp();
				Inventor.Application InventorApplication = StandardAddInServer.InventorApplication;
				Inventor.Document oDocument = (Inventor.Document)InventorApplication.ActiveEditObject;
				if (oDocument != null && oDocument.Type == ObjectTypeEnum.kAssemblyDocumentObject && oDocument.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject) {
					try
					{
						// The document is taken from ActiveDocument, while the check above used
						// ActiveEditObject.
						AssemblyDocument asmDoc = (AssemblyDocument)InventorApplication.ActiveDocument;
						m_LatestActiveDocument = asmDoc;
						m_HighlightSet = asmDoc.CreateHighlightSet();
						ComponentOccurrences oOccs;
						if (asmDoc.ComponentDefinition.ActiveOccurrence != null) {
							oOccs = (ComponentOccurrences)asmDoc.ComponentDefinition.ActiveOccurrence.SubOccurrences;
						}
						else {
							oOccs = asmDoc.ComponentDefinition.Occurrences;
						}
						
						foreach (ComponentOccurrence oCO_loopVariable in oOccs) {
							ComponentOccurrence oCO = oCO_loopVariable;
							try
							{
								// The single | evaluates both comparisons; virtual and weld
								// components get no row.
								if ((oCO.Definition.Type == ObjectTypeEnum.kVirtualComponentDefinitionObject
								        | oCO.Definition.Type == ObjectTypeEnum.kWeldsComponentDefinitionObject)) {
									continue;
								}
							}
							catch (Exception ex)
							{
                                ProjectData.SetProjectError(ex);
								// 13/07/2011 for reducing Run time error while calculating DOF for VP-2 Usecase
								// Inventor backword compatibility when accessing or assigning member objects ...
								// ... now returns nill instead of Invalid Pointer Error (80004003)
								ProjectData.ClearProjectError();
								continue;
							}
							// Any glyph already on is switched off so the list starts from a clean
							// display.
							if (oCO.ShowDegreesOfFreedom) {
								oCO.ShowDegreesOfFreedom = false;
							}
							string strTranslationCount = "";
							string strRotationCount = "";
							ObjectsEnumerator TranslationVectors = null;
							ObjectsEnumerator RotationVectors = null;
							Point CenterPoint = null;
							// Only adaptive or flexible occurrences get a non-empty tag, which is
							// appended to the row text and stored in Tag for RunRequest to strip;
							// their counts read N/A.
							string strCompCompareTag = oCO.Name;
							string strTag = "";
							GetCompDOFValue(ref oCO, ref strTag, ref strTranslationCount, ref TranslationVectors, ref strRotationCount, ref RotationVectors, ref CenterPoint);
                            var item = m_DOFAnalysisForm.lsvComponents.Items.Add(strCompCompareTag + strTag);
							item.Tag = strTag;
							item.SubItems.Add(strTranslationCount);
							item.SubItems.Add(strRotationCount);
						}
					}
					catch (Exception e)
					{
                        ProjectData.SetProjectError(e);
						Microsoft.VisualBasic.Interaction.MsgBox(Resources.Resources.IDS_ERRORBUILDCOMPO, MsgBoxStyle.ApplicationModal);
						ProjectData.ClearProjectError();
					}
				}
			}
			catch (Exception e)
			{
                ProjectData.SetProjectError(e);
				Microsoft.VisualBasic.Interaction.MsgBox(Resources.Resources.IDS_CANTREFDOF, MsgBoxStyle.Exclamation);
				ProjectData.ClearProjectError();
			}
            
		}
		/// <summary>
		/// Adaptive is tested first, so an adaptive flexible part gets the adaptive tag; Flexible
		/// is only consulted for part definitions. On a true result strTag is left unchanged.
		/// </summary>
		private bool IsValidDOFVComp(ref ComponentOccurrence CompOccr, ref string strTag)
		{
			bool functionReturnValue = false;
			if (CompOccr.Adaptive == true) {
				strTag = Resources.Resources.IDS_ADAPTIVE_DISPNAME;
				return functionReturnValue;
			}
			else if (CompOccr.Definition.Type == ObjectTypeEnum.kPartComponentDefinitionObject && CompOccr.Flexible == true) {
				strTag = Resources.Resources.IDS_FLEXIBLE_DISPNAME;
                return functionReturnValue;
			}
			else {
				functionReturnValue = true;
			}
			return functionReturnValue;
		}
		/// <summary>
		/// Invalid occurrences get N/A for both counts and no vectors or center; valid ones take
		/// all five outputs from GetDegreesOfFreedom, with the counts turned into strings.
		/// </summary>
		private bool GetCompDOFValue(ref ComponentOccurrence CompOccr, ref string strTag, ref string strTranslationCount, ref ObjectsEnumerator TranslationVectors, ref string strRotationCount, ref ObjectsEnumerator RotationVectors, ref Point CenterPoint)
		{
			bool functionReturnValue = false;
			if (IsValidDOFVComp(ref CompOccr, ref strTag) == false) {
				strTranslationCount = Resources.Resources.IDS_N_A;
				strRotationCount = Resources.Resources.IDS_N_A;
				return functionReturnValue;
			}
			int objICount;
			int rotICount;
			CompOccr.GetDegreesOfFreedom(out objICount, out TranslationVectors, out rotICount, out RotationVectors, out CenterPoint);
			strTranslationCount = Conversions.ToString(objICount);
			strRotationCount = Conversions.ToString(rotICount);
			functionReturnValue = true;
			return functionReturnValue;
		}
		#endregion
	}

    /// <summary>
    /// Adapts a raw window handle to IWin32Window so Form.Show can take Inventor's frame as owner.
    /// </summary>
    internal class WrappedWindow : System.Windows.Forms.IWin32Window
    {

        /// <summary>
        /// The handle is stored as a 32-bit integer.
        /// </summary>
        private int mhandle;


        public IntPtr Handle
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                // Each read rebuilds an IntPtr from the stored integer.
                return new IntPtr(mhandle);
            }
        }


        public WrappedWindow(IntPtr handle)
        {
            mhandle = handle.ToInt32();
        }

    }

}
