/*
 * Places one or more component files into the edited assembly and ties each new occurrence to an
 * occurrence picked earlier in the command, by making their matching work planes flush.
 * ExecuteCommand asks for the files, refuses any that would make the assembly reference itself,
 * turns the picked occurrence into a path string, writes both values to XML and runs the change
 * processor. RunRequest does the model changes from those two fields, which SetDatafromXML can
 * also restore from saved XML. Failures in RunRequest are reported only through
 * m_bErrorInRunRequest, which ExecuteCommand reads after ChangeProcessor.Execute returns.
 */
using System;
using Inventor;
using AssemblyBonusTools.My.Resources;
using System.Collections;
using System.Windows.Forms;

namespace AssemblyBonusTools
{
        internal class PlaceAtComponentOriginButton : SelectOccurrenceButton{
        //global variables
        private string m_strComponentFileName;
        /// <summary>
        /// Holds the path string built by GetOccPathString, not a display name; RunRequest resolves
        /// it back with BindOccWithPathString.
        /// </summary>
        private string m_strSelectedOccurrence;
        private CommandUtil m_commandUtil;


        public PlaceAtComponentOriginButton(string DisplayName,
                                string InternalName,
                                CommandTypesEnum CommandType,
                                string ClientId,
                                string Description = "",
                                string Tooltip = "",
                                string StandardIconName = null,
                                string LargeIconName = null,
                                ButtonDisplayEnum ButtonDisplayType = ButtonDisplayEnum.kDisplayTextInLearningMode)
        :base(DisplayName, InternalName, CommandType, ClientId, Description, Tooltip, StandardIconName, LargeIconName, ButtonDisplayType, false) {

        try {

            // Set Status Bar Message
            StatusBarMessage = Resources.IDS_SELCOMPOLOC;

            // initiazlize
            m_strComponentFileName = "";
            // Both fields start empty, so RunRequest fails its argument check until ExecuteCommand
            // or SetDatafromXML fills them.
            m_strSelectedOccurrence = "";

            } catch ( Exception )	{

        }

    }



    protected override void RunRequest(){

        // Declared outside the try so the catch can still reach the occurrence added last.
        ComponentOccurrence oComponent = null;
        try {

            //  Arguments check
            if (string.IsNullOrEmpty(m_strComponentFileName) | string.IsNullOrEmpty(m_strSelectedOccurrence)) {
                // The non-short-circuit | evaluates both tests; if either field is empty the flag
                // is set and nothing is added.
                m_bErrorInRunRequest = true;
                return;
            }

            // Get Application Object
            Inventor.Application oApp = StandardAddInServer.InventorApplication;
            // If the edited object is not an assembly this cast throws and the catch runs with
            // oComponent still null, so no flag is set there.
            AssemblyDocument oDoc = (AssemblyDocument) oApp.ActiveEditObject;

            if (oDoc == null) {
                m_bErrorInRunRequest = true;
                return;
            }

            // Create Position Matrix Object.
            Matrix oMatrix = oApp.TransientGeometry.CreateMatrix();

             //  Insert components.
            // support multiselect of files.
            ArrayList arrayTemp = new ArrayList();
            // A "|" only counts past index 0; for "a.ipt|b.ipt" Split with limit -1 gives "a.ipt"
            // and "b.ipt", and any empty pieces are skipped by the check below.
            if (m_strComponentFileName.IndexOf("|") > 0) {
                   arrayTemp.AddRange(Microsoft.VisualBasic.Strings.Split(m_strComponentFileName, "|",-1, Microsoft.VisualBasic.CompareMethod.Binary));
            } else {
                arrayTemp.Add(m_strComponentFileName);
            }

            for (int i = 0; i < ((string[])arrayTemp.ToArray(typeof(string))).Length;i = checked(i + 1)) {
                string FileName = ((string[])arrayTemp.ToArray(typeof(string)))[i];
                if (!string.IsNullOrEmpty(FileName)) {
                    // Every file goes in at the same new matrix; the flush constraints added
                    // afterwards set its final position.
                    oComponent = oDoc.ComponentDefinition.Occurrences.Add(FileName, oMatrix);

                    //get WorkPlanes from NewCompOccurrence
                    //get WorkPlanes from Occurrence of he target

                    // get TargetOccurrence
                    ComponentOccurrence oTargetOcc = null;
                    // The target is looked up again for each file, in the same occurrences
                    // collection that has just grown.
                    ComponentOccurrences oTargetOccurrences = oDoc.ComponentDefinition.Occurrences;

                    // get target occ from path       
                    oTargetOcc = BindOccWithPathString(oTargetOccurrences, m_strSelectedOccurrence);

                    if (oTargetOcc == null) {
                        m_bErrorInRunRequest = true;
                        // Returning here keeps the occurrences already added and constrained in
                        // this run.
                        return;
                    }

                    // Call method to colocate occurences
                    ColocateOccurrences(ref oDoc, ref oComponent, ref oTargetOcc);
                }
            }
                
        } catch (Exception ex) {

            //Delete Inserted Components
            if (oComponent != null) {
                // Only the occurrence held in oComponent is deleted, and the flag is set only when
                // one existed.
                oComponent.Delete();
                StandardAddInServer.InventorApplication.ActiveDocument.Update();

                m_bErrorInRunRequest = true;
            }

        }
    }

	/// <summary>
	/// ExecuteCommand calls this before running the change processor, so the stored XML matches
	/// what RunRequest will read.
	/// </summary>
	protected override void CreateXMLData(){

		try	{

			// create IAssemblyToolsXML Object
			IAssToolsXMLUtil oUtil = new IAssToolsXMLUtil();

			// create root element
			oUtil.ICreateXMLDoc();

			// append selected occurrence element
			oUtil.IAddElement(Resources.IDS_XML_SELECETEDNAME, m_strSelectedOccurrence);

			// append selected component element
			oUtil.IAddElement(Resources.IDS_XML_COMPONETFILENAME, m_strComponentFileName);

			// save data
			SaveXMLData(oUtil.IGetXMLString());

		}	catch ( Exception ) {
		}

	}

	protected override void SetDatafromXML(){

		// Any failure is swallowed and leaves both fields at their previous values.
		try	{
			// create IAssemblyToolsXML Object
			IAssToolsXMLUtil oUtil = new IAssToolsXMLUtil();

			// load xml document
			oUtil.ILoadXML(GetXMLData());

			// set data

			m_strSelectedOccurrence = oUtil.IGetElementValue(Resources.IDS_XML_SELECETEDNAME);
			m_strComponentFileName = oUtil.IGetElementValue(Resources.IDS_XML_COMPONETFILENAME);

		}	catch ( Exception ) {
		}

	}

	protected override void ExecuteCommand(){

		try	{

			Inventor.Application oApp = StandardAddInServer.InventorApplication;
			// create FileDialog Object

			Inventor.FileDialog oOpenFileDialog = null;

			oApp.CreateFileDialog(out oOpenFileDialog);
			Inventor.FileDialog oFd = oOpenFileDialog;
            oFd.DialogTitle = Resources.IDS_OPEN;
			oFd.Filter = Resources.IDS_FILTER_INV;
			// With CancelError on, cancelling the dialog throws, which lands in the final catch
			// and un-presses the button.
			oFd.CancelError = true;
			// With several files chosen, FileName holds them joined by "|", which is split below.
			oFd.MultiSelectEnabled = true;


			StandardAddInServer.InventorApplication.ActiveDocument.SelectSet.Clear();
			// Replaces the current selection with the occurrence chosen earlier in the command.
			StandardAddInServer.InventorApplication.ActiveDocument.SelectSet.Select(this.m_SelectedOccurrence);

			// Show file selection dialog
			oOpenFileDialog.ShowOpen();

			m_strComponentFileName = oOpenFileDialog.FileName;

            // support multiselect of files.
            ArrayList arrayTemp = new ArrayList();
            if (m_strComponentFileName.IndexOf("|") > 0) {
                arrayTemp.AddRange(Microsoft.VisualBasic.Strings.Split(m_strComponentFileName, "|", -1, Microsoft.VisualBasic.CompareMethod.Binary));
            }   else {
                arrayTemp.Add(m_strComponentFileName);
            }
            // to Operate long name
            AssemblyDocument objDoc;
            objDoc = (AssemblyDocument) oApp.ActiveEditObject;
            // & binds tighter than ||, so each name is tested on its own. The Length > 0 guards
            // matter because Contains("") is true, which would reject every file for an unsaved
            // document. Testing the joined string catches the assembly among several chosen files.
            if ((objDoc.FullFileName.Length > 0) & (m_strComponentFileName.Contains(objDoc.FullFileName)) ||
                (oApp.ActiveDocument.FullFileName.Length > 0) & (m_strComponentFileName.Contains(oApp.ActiveDocument.FullFileName))) {
                MessageBox.Show(Resources.IDS_MSG_PLACECOMP_NOSELF, Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                StandardAddInServer.InventorApplication.StatusBarText = Resources.IDS_CANTPLACECOMPONENT;
                return;
            }

            // loop file name -> sub assy check to avoid circular referece
            foreach (object objFileName in arrayTemp) {
                // For each chosen file, the documents that the active document reports as using it
                // are checked; if any of them reports using the edited assembly, the placement is
                // refused.
                string strFileName = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(objFileName);
                if (!string.IsNullOrEmpty(strFileName)) {
                    DocumentsEnumerator oDocs = oApp.ActiveDocument.FindWhereUsed(strFileName);
                    if (oDocs.Count > 0) {
                        foreach (Document oUserDocument in oDocs) {
                            if (oUserDocument.FindWhereUsed(objDoc.FullFileName).Count > 0) {
                                MessageBox.Show(Resources.IDS_MSG_PLACECOMP_NOSELF, Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                StandardAddInServer.InventorApplication.StatusBarText = Resources.IDS_CANTPLACECOMPONENT;
                                return;
                            }
                        }
                    }
                }
            }

            //convert name to path string
            m_strSelectedOccurrence = GetOccPathString(m_SelectedOccurrence);

			// execute ChangeProcessor
			if (ChangeProcessor == null)CreateChangeProcessor();

			// save current status on xml
			CreateXMLData();

			// connect eventhandler
			this.ConnectProcessorHandler();

			// invoke ChangeProcessor
			ChangeProcessor.Execute(objDoc);

			// Aleady Executed, so show error message
			if (m_bErrorInRunRequest) {
				// The flag was set by RunRequest during Execute; it is cleared after the message
				// so the next run starts clean.
				System.Windows.Forms.MessageBox.Show(Resources.IDS_CANTPLACECOMPONENT, Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				StandardAddInServer.InventorApplication.StatusBarText = Resources.IDS_CANTPLACECOMPONENT;


				// clear global Flag
				m_bErrorInRunRequest = false;

			}



		}	catch ( Exception ) {
			// Reached on dialog cancel as well as on failures; the command ends with its button
			// released.
			this.ButtonDefinition.Pressed = false;
		}
	}

	/// <summary>
	/// Makes three pairs of work planes flush at offset 0, matching index 3 with 3, 2 with 2 and 1
	/// with 1 between the new and target definitions. Exceptions are rethrown so RunRequest's catch
	/// removes the new occurrence.
	/// </summary>
	private void ColocateOccurrences(ref AssemblyDocument ParentAssembly, ref ComponentOccurrence NewCompOccurrence, ref ComponentOccurrence TargetCompOccurrence) {

        try
        {
			AssemblyComponentDefinition oDef = ParentAssembly.ComponentDefinition;

			// Get work planes from the new component occurrence
			WorkPlane oWorkPlaneXY, oWorkPlaneXZ, oWorkPlaneZY;
			ComponentDefinition oTempDef = NewCompOccurrence.Definition;
			// GetWorkPlanes takes the definition by ref, hence the local copy.
			WorkPlanes oWorkPlanes = AssemblyToolsUtil.GetWorkPlanes(ref oTempDef);
            oWorkPlaneXY = oWorkPlanes[3];
			oWorkPlaneXZ = oWorkPlanes[2];
			oWorkPlaneZY = oWorkPlanes[1];

			// Get work planes from the target component occurrence
			WorkPlane oNewWorkPlaneXY, oNewWorkPlaneXZ, oNewWorkPlaneZY;
			ComponentDefinition oOtherDef = TargetCompOccurrence.Definition;
			WorkPlanes oNewWorkPlanes = AssemblyToolsUtil.GetWorkPlanes(ref oOtherDef);
            oNewWorkPlaneXY = oNewWorkPlanes[3];
			oNewWorkPlaneXZ = oNewWorkPlanes[2];
			oNewWorkPlaneZY = oNewWorkPlanes[1];

			// Create werk plane occurrences of new component
			object oWorkGeomXY = null;
            // Constraints in the parent assembly need proxies, which place each definition's plane
            // in the context of its occurrence.
            NewCompOccurrence.CreateGeometryProxy(oWorkPlaneXY, out oWorkGeomXY);
            WorkPlaneProxy oWorkPlaneOccurXY = (WorkPlaneProxy) oWorkGeomXY;

			object oWorkGeomXZ = null;
            NewCompOccurrence.CreateGeometryProxy(oWorkPlaneXZ, out oWorkGeomXZ);
			WorkPlaneProxy oWorkPlaneOccurXZ = (WorkPlaneProxy) oWorkGeomXZ;

			object oWorkGeomZY = null;
            NewCompOccurrence.CreateGeometryProxy(oWorkPlaneZY, out oWorkGeomZY);
			WorkPlaneProxy oWorkPlaneOccurZY = (WorkPlaneProxy) oWorkGeomZY;

			// Create werk plane occurrences of target component
			object oNewGeomXY = null;
            TargetCompOccurrence.CreateGeometryProxy(oNewWorkPlaneXY, out oNewGeomXY);
			WorkPlaneProxy oNewWorkPlaneOccurXY = (WorkPlaneProxy) oNewGeomXY;

			object oNewGeomXZ = null;
            TargetCompOccurrence.CreateGeometryProxy(oNewWorkPlaneXZ, out oNewGeomXZ);
			WorkPlaneProxy oNewWorkPlaneOccurXZ = (WorkPlaneProxy) oNewGeomXZ;

			object oNewGeomZY = null;
            TargetCompOccurrence.CreateGeometryProxy(oNewWorkPlaneZY, out oNewGeomZY);
			WorkPlaneProxy oNewWorkPlaneOccurZY = (WorkPlaneProxy) oNewGeomZY;

			// Colocate with flush constraints, offset 0
			oDef.Constraints.AddFlushConstraint(oWorkPlaneOccurXY, oNewWorkPlaneOccurXY,0);
            // Three flush pairs of different planes fix the new occurrence's placement against the
            // target.
            oDef.Constraints.AddFlushConstraint(oWorkPlaneOccurXZ, oNewWorkPlaneOccurXZ, 0);
            oDef.Constraints.AddFlushConstraint(oWorkPlaneOccurZY, oNewWorkPlaneOccurZY, 0);

            }   catch ( Exception ) {
            // Rethrown so RunRequest's catch deletes the occurrence added last and sets the error
            // flag.
            throw;
		}

	}

	protected override void InteractionOnHelp(EventTimingEnum beforeOrAfter, NameValueMap context, ref HandlingCodeEnum handlingCode) {
		try {

			if (m_commandUtil == null) m_commandUtil = new CommandUtil();

		 Control thisWin = System.Windows.Forms.Control.FromHandle((IntPtr) StandardAddInServer.InventorApplication.MainFrameHWND);
		 StandardAddInServer.InventorApplication.HelpManager.DisplayHelpTopic(m_commandUtil.HelpFileName, Resources.IDS_HTML_PLACE);

         // Marking the event handled tells Inventor this handler has dealt with the help request.
         handlingCode = HandlingCodeEnum.kEventHandled;

		} catch ( Exception ) {
		}
	}

        /// <summary>
        /// The setter moves the help handler from the old interaction to the new one, so only the
        /// current interaction calls InteractionOnHelp.
        /// </summary>
        protected override Interaction m_Interaction	{
         get {

         	return base.m_Interaction;

         }

         // Synchronized locks on the instance, so two sets cannot interleave the unhook and hook
         // steps.
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	       set {

	 		// A new delegate for the same method on the same instance compares equal, so -=
	 		// removes the one added by an earlier set.
	 		Interaction.InteractionOnHelpEventHandler handler = new Interaction.InteractionOnHelpEventHandler(InteractionOnHelp);

	  		if (base.m_Interaction != null)	{
	  			base.m_Interaction.InteractionOnHelp -= handler;
	  		}


	  		base.m_Interaction = value;
	   		if (base.m_Interaction != null)	{
	   			base.m_Interaction.InteractionOnHelp += handler;
	   		}

	    }
	    }
 }
}
