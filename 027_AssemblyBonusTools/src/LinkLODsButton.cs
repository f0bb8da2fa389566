using System;
using Inventor;
using AssemblyBonusTools.My.Resources;
using System.Windows.Forms;
using System.Drawing;

namespace AssemblyBonusTools
{
        /// <summary>
        /// Command that lists the model states of the active assembly and switches to the one
        /// picked, saving a new document first when the target is a custom state. The picked name
        /// and any saved file name are stored as XML so the action can be replayed.
        /// </summary>
        internal class LinkLODsButton : Button{
        // Command Variables
        private string m_strLODName;
        private LinkLODsForm m_LinkLODsForm;
        private CommandUtil m_LinkUtil;

        // For High Speed  Variables
        private string m_strDocSavedName;


        /// <summary>
        /// Every field starts as an empty string so CreateXMLData can write them before any
        /// selection has been made.
        /// </summary>
        public LinkLODsButton(string DisplayName,
                                string InternalName,
                                CommandTypesEnum CommandType,
                                string ClientId,
                                string Description = "",
                                string Tooltip = "",
                                string StandardIconName = null,
                                string LargeIconName = null,
                                ButtonDisplayEnum ButtonDisplayType = ButtonDisplayEnum.kDisplayTextInLearningMode)
	:base(DisplayName, InternalName, CommandType, ClientId, Description, Tooltip, StandardIconName, LargeIconName, ButtonDisplayType) {


		try	{

			m_strLODName = "";
			// for High Speed 
			m_strDocSavedName = "";

		}	catch ( Exception ex )	{
		 
		}

	}

	/// <summary>
	/// A second click while the dialog is open stops the running command first, so only one dialog
	/// and one set of event handlers exist at a time.
	/// </summary>
	protected override void ButtonDefinition_OnExecute(NameValueMap context){

		try	{
			// stop the command if it is running
			if ( m_CommandIsRunning ) StopCommand();

			// start the command
			StartCommand();

		}	catch ( Exception ex )	{
		}

	}


	/// <summary>
	/// The busy flag is set only when an assembly is active. Otherwise the command ends after a
	/// warning and the dialog is never created.
	/// </summary>
	protected override void StartCommand(){

		try	{

			//  first call the base class method
			base.StartCommand();

			// checking the active document is Assembly
			Document oDoc = (Document)StandardAddInServer.InventorApplication.ActiveEditObject;
			if (oDoc != null && oDoc.Type == ObjectTypeEnum.kAssemblyDocumentObject
				&& oDoc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject) {

				// set the busy flag
				m_CommandIsRunning = true;

				m_LinkLODsForm = new LinkLODsForm();

				// The form raises these events; ExecuteCommand, RefreshCommand, StopCommand and
				// LinkHelp do the work on the form's behalf.
				m_LinkLODsForm.LinkLODsPerform += new LinkLODsForm.LinkLODsPerformEventHandler(ExecuteCommand);
				m_LinkLODsForm.LinkLODsRefresh += new LinkLODsForm.LinkLODsRefreshEventHandler(RefreshCommand);
				m_LinkLODsForm.LinkLODsFinished += new LinkLODsForm.LinkLODsFinishedEventHandler(StopCommand);
				m_LinkLODsForm.LinkLODsHelpPerform += new LinkLODsForm.LinkLODsHelpPerformEventHandler(LinkHelp);

				// This call is modal and blocks until the form closes, so StopCommand usually runs
				// from inside it through LinkLODsFinished.
				m_LinkLODsForm.ShowDialog();
			}	else {
				System.Windows.Forms.MessageBox.Show(Resources.IDS_NOASMDOC, Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}


		} catch (Exception ex) {
			System.Windows.Forms.MessageBox.Show(Resources.IDS_CANTDISLINKLODS, Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			StandardAddInServer.InventorApplication.StatusBarText = Resources.IDS_CANTDISLINKLODS;
		}
	}

	protected void LinkHelp(){
		try {
	
			// CommandUtil is created on first use only, to supply the help file name.
			if (m_LinkUtil == null) m_LinkUtil = new CommandUtil();

			StandardAddInServer.InventorApplication.HelpManager.DisplayHelpTopic(m_LinkUtil.HelpFileName,  Resources.IDS_HTML_LINKLODS);
		
		} catch ( Exception ) {
		}	
	}

	/// <summary>
	/// Called when the user confirms a choice in the dialog. SelectedItems[0] throws when nothing
	/// is selected, and the empty catch then ignores the request.
	/// </summary>
	protected override void ExecuteCommand(){

		try	{
			Inventor.Application oApp = StandardAddInServer.InventorApplication;
			m_strDocSavedName = "";
			//  checking the active document is Assembly
			Document oDoc = (Document)oApp.ActiveEditObject;
			if (oDoc != null && oDoc.Type == ObjectTypeEnum.kAssemblyDocumentObject
				&& oDoc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject) {

				// set Flags
				bool bNoError = false;

				string strLODName = m_LinkLODsForm.ListView_LinkLODs.SelectedItems[0].Text;
				ModelState oModelState = ((AssemblyDocument)oApp.ActiveEditObject).ComponentDefinition.ModelStates[strLODName];

				// Only custom model states ask to save first. Any other answer than 1 leaves
				// bNoError false, and nothing is switched.
				if (oModelState.ModelStateType == ModelStateTypeEnum.kCustomModelStateType) {
					// if it is not saved yet, ask save the document
					int iResult = oApp.CommandManager.PromptMessage(Resources.IDS_LINKLODS_SAVEFILE, 1);

					// save and
					if (1 == iResult) {
						// save
						AssemblyDocument oAsmDoc = (AssemblyDocument)oApp.ActiveEditObject;
						// Save runs only when FullDocumentName is null or empty. The resulting file name is
						// kept so replay can find the document again.
						if (string.IsNullOrEmpty(oAsmDoc.FullDocumentName)) {
							oAsmDoc.Save();
							// save the info for save Document.
							// It used it in XML  and used it in Replay.
							m_strDocSavedName = oAsmDoc.FullFileName;
						}

						// no error happens
						bNoError = true;
					}
				}	else {
					// other state
					// no error
					bNoError = true;
				}

				// if file is saved or not needed.
				if (bNoError) {
					// Set before the switch so the form knows it may close once the request is
					// done.
					m_LinkLODsForm.m_NeedClose = true;
					// Link LODs
					LinkLODs();
				}	

			}	else {
				// no active assembly document
				  System.Windows.Forms.MessageBox.Show(Resources.IDS_NOACTIVEASM, Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);

			}



		}	catch ( Exception ) {
		}	
	}

	/// <summary>
	/// Rebuilds the list from scratch: one item per model state, in collection order, all sharing
	/// image index 0. The -2 column width sizes the column to fit its header.
	/// </summary>
	protected void RefreshCommand() {

		try {

			// Clear List View
			m_LinkLODsForm.ListView_LinkLODs.Clear();


			// Set HELP button image
			m_LinkLODsForm.Button_HELP.BackgroundImage = Resources.btnHelp_Image;
			m_LinkLODsForm.Button_HELP.BackgroundImageLayout = ImageLayout.Zoom;


			// Reads ActiveEditObject, like the other methods.
			AssemblyDocument oDoc = (AssemblyDocument)StandardAddInServer.InventorApplication.ActiveEditObject;

			// Load LOD images
			Image image16 = Resources.LinkLevelOfDetail;
			Image image32 = Resources.LinkLevelOfDetail;
			ImageList imageList16 = new ImageList();
			ImageList imageList32 = new ImageList();
			imageList16.Images.Add(image16);
			imageList32.Images.Add(image32);
			m_LinkLODsForm.ListView_LinkLODs.SmallImageList = imageList16;
			m_LinkLODsForm.ListView_LinkLODs.LargeImageList = imageList32;

			// Add column
			m_LinkLODsForm.ListView_LinkLODs.Columns.Add("", -2, HorizontalAlignment.Left);

			// Loop through LODs
			int i = -1;
			ModelState oModel;
			AssemblyComponentDefinition oDef = oDoc.ComponentDefinition;

			foreach (ModelState oCurrentModel in oDef.ModelStates) {
				oModel = oCurrentModel;
				// The index starts at -1, so the first state goes in at 0 and each item is
				// appended in order.
				i = checked(i + 1);
				m_LinkLODsForm.ListView_LinkLODs.Items.Insert(i, oModel.Name, 0);
			}

			
		}	catch ( Exception ) {

		}
	}
	/// <summary>
	/// Unhooks LinkLODsFinished before Close so closing the form does not call StopCommand a second
	/// time.
	/// </summary>
	protected override void StopCommand(){

		try	{

			// call base class method
			base.StopCommand();

			// clear busy flag
			m_CommandIsRunning = false;

			// close  dialog box if it is not closing now.
			if (!m_LinkLODsForm.IsClosing) {
				m_LinkLODsForm.LinkLODsFinished -= new LinkLODsForm.LinkLODsFinishedEventHandler(StopCommand);
				m_LinkLODsForm.Close();
			}

		}	catch ( Exception ) {
		}

	}

	/// <summary>
	/// The flag is set before rethrowing so LinkLODs can show the failure message once the change
	/// processor returns.
	/// </summary>
	protected override void RunRequest(){
		try {
			// default code
			UpdateModelState();
		}	catch ( Exception ) {
		 	m_bErrorInRunRequest = true;
		 	throw;
		}	
	}

	/// <summary>
	/// Activates the chosen model state of the edited assembly and links its components to it: each occurrence
	/// whose document has a model state of that name shows that state.
	/// </summary>
	private void UpdateModelState(){
		AssemblyDocument oDoc = (AssemblyDocument)StandardAddInServer.InventorApplication.ActiveEditObject;
		oDoc.ComponentDefinition.ModelStates[m_strLODName].Activate();
		foreach (ComponentOccurrence oOcc in oDoc.ComponentDefinition.Occurrences) {
			ModelStates oStates = oOcc.Definition is PartComponentDefinition oPartDef ? oPartDef.ModelStates : ((AssemblyComponentDefinition)oOcc.Definition).ModelStates;
			foreach (ModelState oState in oStates) {
				if (oState.Name == m_strLODName) oOcc.ActiveModelState = m_strLODName;
			}
		}
	}

	protected override void CreateXMLData(){

		try	{

			// create IAssemblyToolsXML Object
			IAssToolsXMLUtil oUtil = new IAssToolsXMLUtil();

			// create root element
			oUtil.ICreateXMLDoc();

			// append info
			oUtil.IAddElement(Resources.IDS_XML_LODNAME, m_strLODName);
			// The saved-name element is written only when a save happened in this run, so replay
			// saves only in that case.
			if (!string.IsNullOrEmpty(m_strDocSavedName)) {
				oUtil.IAddElement(Resources.IDS_XML_DOCSAVEDNAME, m_strDocSavedName);
			}

			// save data
			SaveXMLData(oUtil.IGetXMLString());

		}	catch ( Exception ) {
		}

	}

	protected override void SetDatafromXML(){

		try	{

			// create IAssemblyToolsXML Object
			IAssToolsXMLUtil oUtil = new IAssToolsXMLUtil();

			// load xml document
			oUtil.ILoadXML(GetXMLData());

			// set data
			m_strLODName = oUtil.IGetElementValue(Resources.IDS_XML_LODNAME);
			// for High Speed 
			m_strDocSavedName = oUtil.IGetElementValue(Resources.IDS_XML_DOCSAVEDNAME);

		}	catch ( Exception ) {
		}

	}

	/// <summary>
	/// Substitute states are switched with a direct Activate. All other states go through the
	/// change processor, which calls RunRequest.
	/// </summary>
	private void LinkLODs(){

		try	{
			Inventor.Application oApp = StandardAddInServer.InventorApplication;
			string strLODName;
			strLODName = m_LinkLODsForm.ListView_LinkLODs.SelectedItems[0].Text;

			oApp.StatusBarText = Resources.IDS_SELECTLODNAME;

			if (strLODName != null) {
				m_strLODName = strLODName;

				AssemblyDocument oDoc = (AssemblyDocument)oApp.ActiveEditObject;
				if (oDoc != null) {
					// get ModelState
					ModelState oModelState = oDoc.ComponentDefinition.ModelStates[m_strLODName];

					// if target state is a substitute, activate it.
					// in this environment active() don't cause cycle reference , reference is null.
					if (oModelState.ModelStateType == ModelStateTypeEnum.kSubstituteModelStateType) {
						oModelState.Activate();
						// activate owner document.
						oDoc.Activate();

					}	else {
						if (ChangeProcessor == null)CreateChangeProcessor();
						ConnectProcessorHandler();
      				  	ChangeProcessor.Execute(oDoc);
					}

				}	else {
					m_bErrorInRunRequest = true;
				}

				// The XML is written after the request, so m_strLODName already holds the chosen
				// name.
				CreateXMLData();

				// Aleady Executed, so show error message
				if (!m_bReplay & m_bErrorInRunRequest) {
					System.Windows.Forms.MessageBox.Show(Resources.IDS_CANTLINKLODS, Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					StandardAddInServer.InventorApplication.StatusBarText = Resources.IDS_CANTLINKLODS;
				}

				// clear global Flag
				m_bErrorInRunRequest = false;

			}	else {
				System.Windows.Forms.MessageBox.Show(Resources.IDS_REQUEST_SELECTLODNAME, Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

		}	catch ( Exception ) {
			throw;
		}
	}
}
}
