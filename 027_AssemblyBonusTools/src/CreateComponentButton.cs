/*
 * Creates a new, empty part or assembly file and places it as an occurrence in the active
 * assembly. On execute it checks that the edit target is an assembly and asks for a file name
 * through AssemblyToolsUtil.GetNewFileNameFromUser. It then rejects the active document's own name
 * or a name that document already uses, keeps the accepted name, writes it to XML and runs the
 * change processor. RunRequest does the actual edit: it creates the document from the default
 * template, saves it under the kept name and adds it at the origin. SetDatafromXML reads that name
 * back from the stored XML.
 */
using Inventor;
using System.Windows.Forms;

namespace AssemblyBonusTools
{
    internal class CreateComponentButton : Button
	{
        #region Private member
		/// <summary>
		/// Set once per button; it picks the dialog title, the filter, the extension and the
		/// template type.
		/// </summary>
		AssemblyToolsUtil.ComponentType m_ComponentType;
		/// <summary>
		/// Empty until a name is accepted; RunRequest treats an empty value as an error.
		/// </summary>
		string m_strNewFileName;
        #endregion

        #region Constructor
        public CreateComponentButton(string DisplayName, string InternalName, CommandTypesEnum CommandType, string ClientId,
                                    AssemblyToolsUtil.ComponentType ComponentType,
                                    string Description = "", string Tooltip = "",
                                    string StandardIconName = null, string LargeIconName = null,
                                    ButtonDisplayEnum ButtonDisplayType = ButtonDisplayEnum.kDisplayTextInLearningMode) 
			: base(DisplayName, InternalName, CommandType, ClientId, Description, Tooltip, StandardIconName, LargeIconName, ButtonDisplayType)
		{
			try
			{
				m_ComponentType = ComponentType;
				m_strNewFileName = "";
			}
			catch (System.Exception ex)
			{
			}
		}
        #endregion

        #region Implement the base class's abstract methods

		/// <summary>
		/// A run still open from before is stopped first so its handlers start fresh; the whole run
		/// finishes before this method returns.
		/// </summary>
		protected override void ButtonDefinition_OnExecute(NameValueMap context)
		{
			try
			{
				// if the command is already running, then stop if and start fresh
				if (m_CommandIsRunning)
				{
					this.StopCommand();
				}

				// start new command
				this.StartCommand();

				// start the event handlers and execute the command
				this.ExecuteCommand();

				// Now stop the command.
				// Because this isn't a modeless command, once we have run the command
				// we can shut down the event handlers immediately
				this.StopCommand();

			}
			catch (System.Exception ex)
			{
			}
		}

		protected override void ExecuteCommand()
		{
			try
			{
				// Create the new Part
				Document doc = (Document)StandardAddInServer.InventorApplication.ActiveEditObject;
				// Both the object type and the document type must be assembly; null or any other
				// edit target gets a warning instead of the save dialog.
				if (doc != null && doc.Type == ObjectTypeEnum.kAssemblyDocumentObject && ((Document)doc).DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
				{
					// The current document is an assembly document, so we add the component
					CreateComponentOccurrence();
				}
				else
				{
					// The current document is not an assembly document - not valid objects for this command
					MessageBox.Show(AssemblyBonusTools.My.Resources.Resources.IDS_NOACTIVEASM, AssemblyBonusTools.My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			catch (System.Exception ex)
			{
				// Any exception from the dialog, the name checks or the change processor ends
				// here, so the user sees it both in a box and on the status bar.
				MessageBox.Show(AssemblyBonusTools.My.Resources.Resources.IDS_CANTCRECOMPO, AssemblyBonusTools.My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				StandardAddInServer.InventorApplication.StatusBarText = AssemblyBonusTools.My.Resources.Resources.IDS_CANTCRECOMPO;
			}
		}

		protected override void RunRequest()
		{
			try
			{
				Inventor.Application iApp = StandardAddInServer.InventorApplication;
				// Without a recorded name there is no file to create, so the request is flagged as
				// failed and leaves the assembly untouched.
				if (string.Compare(m_strNewFileName, "") == 0)
				{
					m_bErrorInRunRequest = true;
					return;
				}

				AssemblyDocument assyDoc = (AssemblyDocument)iApp.ActiveEditObject;

				if (assyDoc == null)
				{
					m_bErrorInRunRequest = true;
					return;
				}
                Document NewDocument = null;

                if (m_ComponentType == AssemblyToolsUtil.ComponentType.PartComponent)
                {

                    // The final false creates the document without showing a window;
                    // GetTemplateFile supplies the default template for that document type.
                    NewDocument = (Document)iApp.Documents.Add(Inventor.DocumentTypeEnum.kPartDocumentObject, iApp.FileManager.GetTemplateFile(Inventor.DocumentTypeEnum.kPartDocumentObject), false);
                }
                else if (m_ComponentType == AssemblyToolsUtil.ComponentType.AssemblyComponent)
                {
                    NewDocument = (Document)iApp.Documents.Add(Inventor.DocumentTypeEnum.kAssemblyDocumentObject, iApp.FileManager.GetTemplateFile(Inventor.DocumentTypeEnum.kAssemblyDocumentObject), false);
                }

				// SaveAs with false renames the document itself rather than saving a copy, so the
				// file exists at this path before Occurrences.Add loads it.
				NewDocument.SaveAs(m_strNewFileName, false);

				// Create a transient matrix and place the component at the origin with an identity matrix
				TransientGeometry TG = iApp.TransientGeometry;
				Matrix Transform = (Matrix)TG.CreateMatrix();
				// A rotation of 0 about Z plus a zero translation leaves the identity matrix, so
				// the new component sits at the assembly origin.
				Transform.SetToRotation(0, TG.CreateVector(0, 0, 1), TG.CreatePoint(0, 0, 0));
				Transform.SetTranslation(TG.CreateVector(0, 0, 0), false);

				// Add the component
				ComponentOccurrence NewOcc = assyDoc.ComponentDefinition.Occurrences.Add(m_strNewFileName, Transform);

				// Give the user a status indication that the component has been added
				iApp.StatusBarText = string.Format(AssemblyBonusTools.My.Resources.Resources.IDS_ADDEDTOASM, NewOcc.Name);

				//Release references.
				NewDocument.ReleaseReference();

			}
			catch (System.Exception ex)
			{
				// The flag lets CreateComponentOccurrence report the failure after Execute
				// returns; the rethrow also passes the exception on.
				m_bErrorInRunRequest = true;
				throw;
			}
		}

		protected override void CreateXMLData()
		{
			try
			{
				IAssToolsXMLUtil oXMLUtil = new IAssToolsXMLUtil();
				oXMLUtil.ICreateXMLDoc();
				// The XML holds a single element, the new file name.
				oXMLUtil.IAddElement(AssemblyBonusTools.My.Resources.Resources.IDS_XML_NEWFILENAME, m_strNewFileName);
				SaveXMLData(oXMLUtil.IGetXMLString());
			}
			catch (System.Exception ex)
			{
			}
		}

		protected override void SetDatafromXML()
		{
			try
			{
				IAssToolsXMLUtil oXMLUtil = new IAssToolsXMLUtil();
				oXMLUtil.ILoadXML(GetXMLData());
				m_strNewFileName = oXMLUtil.IGetElementValue(AssemblyBonusTools.My.Resources.Resources.IDS_XML_NEWFILENAME);
			}
			catch (System.Exception ex)
			{
			}
		}
        #endregion

        #region Private method
		private void CreateComponentOccurrence()
		{
			Inventor.Application iApp = StandardAddInServer.InventorApplication;
			iApp.StatusBarText = AssemblyBonusTools.My.Resources.Resources.IDS_NEWCOMPONAME;
			string strNewFileName = "";
			// m_InternalName goes to the PopulateFileMetadata event as the command name.
			if (AssemblyToolsUtil.GetNewFileNameFromUser(m_ComponentType, ref strNewFileName, m_InternalName))
			{
				// string.Compare here is case-sensitive, so a name that differs from the active
				// file only in letter case passes this check.
				if (string.Compare(((Document)iApp.ActiveDocument).FullFileName, strNewFileName) != 0)
				{
					//Check there are no references to the new assembly name
					if (((Document)iApp.ActiveDocument).FindWhereUsed(strNewFileName).Count == 0)
					{
						m_strNewFileName = strNewFileName;
						AssemblyDocument Doc = (AssemblyDocument)iApp.ActiveEditObject;
						// The processor is created on first use and reused on later runs.
						if (ChangeProcessor == null)
						{
							CreateChangeProcessor();
						}
						// The name is written to XML before Execute so that the request's stored
						// data already carries it.
						CreateXMLData();
						ConnectProcessorHandler();
						ChangeProcessor.Execute((_Document)Doc);
						// The error box appears only outside replay; the flag is then cleared
						// either way so the next run starts clean.
						if (!m_bReplay && m_bErrorInRunRequest)
						{
							MessageBox.Show(AssemblyBonusTools.My.Resources.Resources.IDS_CANTCRECOMPO, AssemblyBonusTools.My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							StandardAddInServer.InventorApplication.StatusBarText = AssemblyBonusTools.My.Resources.Resources.IDS_CANTCRECOMPO;
						}
						m_bErrorInRunRequest = false;
					}
					else
					{
						MessageBox.Show(AssemblyBonusTools.My.Resources.Resources.IDS_OVERWRITEREF, AssemblyBonusTools.My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
				else
				{
					MessageBox.Show(AssemblyBonusTools.My.Resources.Resources.IDS_OVERWRITENAME, AssemblyBonusTools.My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}
        #endregion
	}
}
