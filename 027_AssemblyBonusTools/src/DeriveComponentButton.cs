using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;

using Inventor;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace AssemblyBonusTools
{
	class DeriveComponentButton: SelectOccurrenceButton
	{

		private string m_strDerivedComponent;
		private string m_strSelectedOccurrence;
		private CommandUtil m_commandUtil;

		//Constructor
		public DeriveComponentButton(string DisplayName, string InternalName, CommandTypesEnum CommandType,
		string ClientId, string Description = "", string Tooltip = "",
		string StandardIconName = null, string LargeIconName = null,
		ButtonDisplayEnum ButtonDisplayType = ButtonDisplayEnum.kDisplayTextInLearningMode) : base(DisplayName, InternalName, CommandType,
		ClientId, Description, Tooltip,
		StandardIconName, LargeIconName,
		ButtonDisplayType, false)
		{
			//Derive CompoButton Constructor
			try
			{
				StatusBarMessage = My.Resources.Resources.IDS_SELCOMPO;
				m_strDerivedComponent = "";
				m_strSelectedOccurrence = "";
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}   //End of Constructor

		// This function is implemented in derived class so it can be run asynchronously on a different thread.
		protected override void RunRequest()
		{
			// Create the derived component file.
			if (((m_strDerivedComponent ?? "") == (("" ?? ""))) || ((m_strSelectedOccurrence ?? "") == (("" ?? ""))))
			{
				m_bErrorInRunRequest = true;
				return;
			}

			Inventor.Application oApp = StandardAddInServer.InventorApplication;

			// Get silent operation status.
			bool oldSilentStatus = oApp.SilentOperation;


			// Get the parent assembly document.
			Inventor.AssemblyDocument parentAsmDoc = (Inventor.AssemblyDocument)(oApp.ActiveEditObject);

			if (parentAsmDoc == null)
			{
				m_bErrorInRunRequest = true;
				return;
			}

			// Get the selected component and its definition document.  They are used for
			// getting the design units of the derived document and the derived document type.
			ComponentOccurrence selCompOcc = null;
			Inventor.ComponentOccurrences oCompOccs = parentAsmDoc.ComponentDefinition.Occurrences;
			// The occurrence is found again from its stored path string instead of a live
			// reference, because this can run later from persisted XML data.
			selCompOcc = BindOccWithPathString(oCompOccs, m_strSelectedOccurrence);

			if (selCompOcc == null)
			{
				m_bErrorInRunRequest = true;
				return;
			}

			Document defDoc = (Document)selCompOcc.Definition.Document;

			SystemOfMeasureEnum derivedSystemOfMeasure = default(SystemOfMeasureEnum);

			// Determine the default template to use for the derived-part document from the selected component's design units.
			UnitsOfMeasure defDocUnits = (UnitsOfMeasure)defDoc.UnitsOfMeasure;

			// Map the source length unit to a system of measure only to choose a part template.
			// Units not listed keep the enum default, which is the value declared just above. The
			// units themselves are copied exactly afterwards.
			switch (defDocUnits.LengthUnits)
			{
				case UnitsTypeEnum.kMicronLengthUnits:
					derivedSystemOfMeasure = SystemOfMeasureEnum.kMetricSystemOfMeasure;
					break;
				case UnitsTypeEnum.kMillimeterLengthUnits:
					derivedSystemOfMeasure = SystemOfMeasureEnum.kMetricSystemOfMeasure;
					break;
				case UnitsTypeEnum.kCentimeterLengthUnits:
					derivedSystemOfMeasure = SystemOfMeasureEnum.kMetricSystemOfMeasure;
					break;
				case UnitsTypeEnum.kMeterLengthUnits:
					derivedSystemOfMeasure = SystemOfMeasureEnum.kMetricSystemOfMeasure;
					break;
				case UnitsTypeEnum.kMilLengthUnits:
					derivedSystemOfMeasure = SystemOfMeasureEnum.kEnglishSystemOfMeasure;
					break;
				case UnitsTypeEnum.kInchLengthUnits:
					derivedSystemOfMeasure = SystemOfMeasureEnum.kEnglishSystemOfMeasure;
					break;
				case UnitsTypeEnum.kFootLengthUnits:
					derivedSystemOfMeasure = SystemOfMeasureEnum.kEnglishSystemOfMeasure;
					break;
				case UnitsTypeEnum.kYardLengthUnits:
					derivedSystemOfMeasure = SystemOfMeasureEnum.kEnglishSystemOfMeasure;
					break;
				case UnitsTypeEnum.kMileLengthUnits:
					derivedSystemOfMeasure = SystemOfMeasureEnum.kEnglishSystemOfMeasure;
					break;
				// Nautical miles fall under neither metric nor English here, so the default
				// template is used.
				case UnitsTypeEnum.kNauticalMileLengthUnits:
					derivedSystemOfMeasure = SystemOfMeasureEnum.kDefaultSystemOfMeasure;
					break;
			}
			// Get the default template and opens it.  Here, we just use the standard template.
			string defaultTemplate = oApp.FileManager.GetTemplateFile(DocumentTypeEnum.kPartDocumentObject, derivedSystemOfMeasure, DraftingStandardEnum.kDefault_DraftingStandard, Missing.Value);

			PartDocument derivedPart = (PartDocument)(oApp.Documents.Add(DocumentTypeEnum.kPartDocumentObject, defaultTemplate, true));
			try
			{
				// Turns off the silent operation.
				oApp.SilentOperation = false;

				// Set the derived-part unit to be the same as the selected component's units.
				UnitsOfMeasure derivedUnitsOfMeasure = (UnitsOfMeasure)derivedPart.UnitsOfMeasure;
				derivedUnitsOfMeasure.AngleDisplayPrecision = defDocUnits.AngleDisplayPrecision;
				derivedUnitsOfMeasure.AngleUnits = defDocUnits.AngleUnits;
				derivedUnitsOfMeasure.LengthDisplayPrecision = defDocUnits.LengthDisplayPrecision;
				derivedUnitsOfMeasure.LengthUnits = defDocUnits.LengthUnits;
				derivedUnitsOfMeasure.MassUnits = defDocUnits.MassUnits;
				derivedUnitsOfMeasure.TimeUnits = defDocUnits.TimeUnits;


				// Create the derived component.
				if (defDoc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
				{
					// A part source is derived through a uniform scale definition created from its
					// full document name, then added to the new part.
					DerivedPartUniformScaleDef derivedScaleDef = (DerivedPartUniformScaleDef)derivedPart.ComponentDefinition.ReferenceComponents.DerivedPartComponents.CreateUniformScaleDef(defDoc.FullDocumentName);

					derivedPart.ComponentDefinition.ReferenceComponents.DerivedPartComponents.Add((DerivedPartDefinition)derivedScaleDef);
				}
				else if (defDoc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
				{
					// Get the last active design view and the active positional representation of the source assembly.
					var representationsManager = ((AssemblyComponentDefinition)NewLateBinding.LateGet(defDoc, null, "ComponentDefinition", new object[] { }, null, null, null)).RepresentationsManager;
					// An assembly source is derived as it was last shown: its last active design
					// view by name and its active positional representation.
					string activeDesignViewName = oApp.FileManager.GetLastActiveDesignViewRepresentation(defDoc.FullFileName);
					PositionalRepresentation activePosRep = (PositionalRepresentation)(representationsManager.ActivePositionalRepresentation);
					DerivedAssemblyDefinition derivedAssemblyScaleDef = (DerivedAssemblyDefinition)(derivedPart.ComponentDefinition.ReferenceComponents.DerivedAssemblyComponents.CreateDefinition(defDoc.FullDocumentName));

					derivedAssemblyScaleDef.ActiveDesignViewRepresentation = activeDesignViewName;
					derivedAssemblyScaleDef.ActivePositionalRepresentation = activePosRep.Name;
					derivedPart.ComponentDefinition.ReferenceComponents.DerivedAssemblyComponents.Add(derivedAssemblyScaleDef);
				}

				// Saves the derived document.
				derivedPart.SaveAs(m_strDerivedComponent, false);
				// Makes the orientation of the derived document to be the top-right isometric view.
				Camera derivedCamera = derivedPart.Views[1].Camera;
				derivedCamera.ViewOrientationType = ViewOrientationTypeEnum.kIsoTopRightViewOrientation;
				derivedCamera.Apply();

				derivedPart.Activate();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception err = ex;

				// The new part was added to the session before this try block, so on any failure
				// it is closed unsaved rather than left open as an orphan document.
				derivedPart.Close(true); //Close without saving
				m_bErrorInRunRequest = true;

				ProjectData.ClearProjectError();
			}
			// Runs after both success and the handled failure, so the user's silent-operation
			// setting is always put back once the new part has been created.
			oApp.SilentOperation = oldSilentStatus;
		}

		/// <summary>
		/// Writes the occurrence path and the target file name, the only two inputs RunRequest
		/// reads, so the request can be replayed.
		/// </summary>
		protected override void CreateXMLData()
		{
			//Create Derive Tools XML Data
			try
			{
				IAssToolsXMLUtil xmlUtil = new IAssToolsXMLUtil();

				xmlUtil.ICreateXMLDoc();
				xmlUtil.IAddElement(My.Resources.Resources.IDS_XML_SELECETEDNAME, m_strSelectedOccurrence);
				xmlUtil.IAddElement(My.Resources.Resources.IDS_XML_COMPONETFILENAME, m_strDerivedComponent);

				SaveXMLData(xmlUtil.IGetXMLString());
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}//End of CreateXMLData

		/// <summary>
		/// Reverses CreateXMLData using the same two element names. If reading fails, the fields
		/// keep their previous values.
		/// </summary>
		protected override void SetDatafromXML()
		{
			//Read Derive Tools XML Data
			try
			{
				IAssToolsXMLUtil xmlUtil = new IAssToolsXMLUtil();
				xmlUtil.ILoadXML(GetXMLData());

				m_strSelectedOccurrence = xmlUtil.IGetElementValue(My.Resources.Resources.IDS_XML_SELECETEDNAME);
				m_strDerivedComponent = xmlUtil.IGetElementValue(My.Resources.Resources.IDS_XML_COMPONETFILENAME);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}//End of SetDatafromXML

		/// <summary>
		/// Associatively imported occurrences cannot be selected as a source to derive from.
		/// </summary>
		protected override bool IsValidSelection(ref ComponentOccurrence componentOccurrence)
		{
			if (componentOccurrence.IsAssociativelyImported)
			{
				return false;
			}
			return true;
		}

		protected override void ExecuteCommand()
		{
			// Suppressed occurrences are rejected before any prompt for a file name.
			if (m_SelectedOccurrence != null && m_SelectedOccurrence.Suppressed == true)
			{
				MessageBox.Show(My.Resources.Resources.IDS_CANTDERIVECOMPO, My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				StandardAddInServer.InventorApplication.StatusBarText = My.Resources.Resources.IDS_CANTDERIVECOMPO;
				return;
			}

			// Check the current document is an associative component of an assembly.
			try
			{
				Inventor.Application oApp = StandardAddInServer.InventorApplication;
				Inventor.Document activeDoc = (Inventor.Document)(oApp.ActiveEditObject);
				if (activeDoc == null || activeDoc.Type != ObjectTypeEnum.kAssemblyDocumentObject || activeDoc.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject)
				{
					MessageBox.Show(My.Resources.Resources.IDS_NOASMDOC, My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				oApp.StatusBarText = My.Resources.Resources.IDS_ENTERCOMPONAME;

				// Get the component name to save the derived component.
				if (!AssemblyToolsUtil.GetNewFileNameFromUser(AssemblyToolsUtil.ComponentType.PartComponent, ref m_strDerivedComponent, m_InternalName))
				{
					return;
				}

				// Check if the name is the same as the current active document.
				if (string.Concat(oApp.ActiveDocument.FullFileName ?? "") == (string.Concat(m_strDerivedComponent ?? "") + string.Concat("" ?? "")))
				{
					MessageBox.Show(My.Resources.Resources.IDS_OVERWRITENAME, My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				// Check if the component exists in the assembly.  Cannot overwrite a component.
				if (oApp.ActiveDocument.FindWhereUsed(m_strDerivedComponent).Count > 0)
				{
					MessageBox.Show(My.Resources.Resources.IDS_OVERWRITEREF, My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				Inventor.AssemblyDocument parentAsmDoc = (Inventor.AssemblyDocument)(oApp.ActiveEditObject);

				// The path string is stored before CreateXMLData so that it is written with the
				// file name.
				m_strSelectedOccurrence = GetOccPathString(m_SelectedOccurrence); //used repeateadly,keep it.

				// create the event sink if it's not done
				if (ChangeProcessor == null)
				{
					CreateChangeProcessor();
				}

				// Persist the data
				CreateXMLData();

				//Connect the event handler
				ConnectProcessorHandler();

				// Trigger the execution to process the derived component creation.
				ChangeProcessor.Execute((_Document)parentAsmDoc);

				// Check if result is okay.
				if (m_bErrorInRunRequest)
				{
					MessageBox.Show(My.Resources.Resources.IDS_CANTDERIVECOMPO, My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					StandardAddInServer.InventorApplication.StatusBarText = My.Resources.Resources.IDS_CANTDERIVECOMPO;
					// The flag is reset so that a failure does not carry over to the next run of
					// the command.
					m_bErrorInRunRequest = false;
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				//Handle the error
				MessageBox.Show(My.Resources.Resources.IDS_CANTDERIVECOMPO, My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				StandardAddInServer.InventorApplication.StatusBarText = My.Resources.Resources.IDS_CANTDERIVECOMPO;
				ProjectData.ClearProjectError();
			}
			return;
		}

		/// <summary>
		/// Shows this command's help topic and marks the event as handled, so no other help is
		/// shown.
		/// </summary>
		protected override void InteractionOnHelp(EventTimingEnum beforeOrAfter, NameValueMap context, ref HandlingCodeEnum handlingCode)
		{
			try
			{
				if (m_commandUtil == null)
				{
					m_commandUtil = new CommandUtil();
				}

				// Obtain the handle of the Inventor window.
				IntPtr invWindow = (IntPtr)StandardAddInServer.InventorApplication.MainFrameHWND;

				// Look up the control for the Inventor main window.
				Control.FromHandle(invWindow);

				// Show the help topic.
				StandardAddInServer.InventorApplication.HelpManager.DisplayHelpTopic(m_commandUtil.HelpFileName, My.Resources.Resources.IDS_HTML_DERIVE);

				// Indicate that you have handled the event.
				handlingCode = HandlingCodeEnum.kEventHandled;

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();

			}
		}

		protected override Interaction m_Interaction
		{
			get { return base.m_Interaction; }
			// The help handler is moved from the old interaction to the new one, so that at most
			// one interaction raises it.
			set
			{
				Interaction.InteractionOnHelpEventHandler temp = new Interaction.InteractionOnHelpEventHandler(InteractionOnHelp);
				if (base.m_Interaction != null)
				{
					base.m_Interaction.InteractionOnHelp -= temp;
				}
				base.m_Interaction = value;
				if (base.m_Interaction != null)
				{
					base.m_Interaction.InteractionOnHelp += temp;
				}
			}

		}

	}
}
