/*
 * Runs an assembly rename command: a modal form lets the user pick a browser naming option, the
 * pick is stored as XML command data, and a change processor carries out the rename on the active
 * assembly. ButtonDefinition_OnExecute stops any running instance and calls StartCommand, which
 * checks for an assembly, wires the form's apply, finished and help events to ExecuteCommand,
 * StopCommand and LinkHelp, and shows the dialog. ExecuteCommand creates the processor once,
 * records the chosen name through CreateXMLData and runs the processor. RunRequest sets
 * m_bErrorInRunRequest, and ExecuteCommand reads it after ChangeProcessor.Execute returns and then
 * resets it. On replay, SetDatafromXML restores the name from saved data instead of the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Inventor;
using AssemblyBonusTools.My.Resources;

namespace AssemblyBonusTools
{
    internal partial class RenameBrowserNodesButton : Button
    {
        /// <summary>
        /// Created anew on each StartCommand and closed by StopCommand, so it only refers to a live
        /// dialog while the command runs.
        /// </summary>
        private BrowserTypeForm m_BrowserTypeForm;

        /// <summary>
        /// Holds the chosen naming option. CreateXMLData fills it from the form and SetDatafromXML
        /// fills it from saved data. RunRequest refuses to run while it is empty.
        /// </summary>
        private string m_strSelectedName;

        /// <summary>
        /// Created on the first help request and then reused. It only supplies the help file name.
        /// </summary>
        private CommandUtil m_RenameUtil;

        #region constructor functions        

        public RenameBrowserNodesButton(string DisplayName,
                                        string InternalName,
                                        CommandTypesEnum CommandType,
                                        string ClientId,
                                        string Description = "",
                                        string Tooltip = "",
                                        string StandardIconName = null,
                                        string LargeIconName = null,
                                        ButtonDisplayEnum ButtonDisplayType = ButtonDisplayEnum.kDisplayTextInLearningMode)
            : base(DisplayName, InternalName, CommandType, ClientId, Description, Tooltip, StandardIconName, LargeIconName, ButtonDisplayType)
        {
            // An empty name means nothing has been chosen yet, and RunRequest treats that as an
            // error.
            m_strSelectedName = "";
        }
        #endregion


        #region Properties and Subs
        protected override void ButtonDefinition_OnExecute(NameValueMap Context)
        {
            try
            {
                // A second click while the command is active first stops the earlier run, which
                // closes its form, before a new form is built.
                if (m_CommandIsRunning)
                {
                    StopCommand();
                }

                // start rename process
                StartCommand();
            }
            catch (Exception exc)
            {
                // The VB error state is set and cleared at once, so the failure is swallowed
                // without any message.
                ProjectData.SetProjectError(exc);
                ProjectData.ClearProjectError();
            }
        }

        protected override void StartCommand()
        {
            try
            {
                Inventor.Application invApp = StandardAddInServer.InventorApplication;

                // make sure that an assembly document is open
                Document doc = (Document)invApp.ActiveEditObject;
                // Both the object type and the document type must be assembly. A null or
                // non-assembly edit object gets the warning below instead.
                if ((doc != null) && (doc.Type == ObjectTypeEnum.kAssemblyDocumentObject) &&
                    (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject))
                {
                    // The base start runs before the form is created and its events are connected.
                    base.StartCommand();

                    m_BrowserTypeForm = new BrowserTypeForm();

                    // The form raises these three events while its dialog is open, so
                    // ExecuteCommand, StopCommand and LinkHelp all run during ShowDialog.
                    m_BrowserTypeForm.BrowserRenameApply += new BrowserTypeForm.BrowserRenameApplyEventHandler(ExecuteCommand);
                    m_BrowserTypeForm.BrowserRenameFinished += new BrowserTypeForm.BrowserRenameFinishedEventHandler(StopCommand);
                    m_BrowserTypeForm.BrowserRenameHelp += new BrowserTypeForm.BrowserRenameHelpEventHandler(LinkHelp);

                    // if active doc contains suppressed components, add open suppressed option in form
                    AssemblyDocument assyDoc = (AssemblyDocument)invApp.ActiveEditObject;
                    if (assyDoc != null)
                    {
                        // Scans the whole occurrence tree once before showing the form, recursing
                        // into subassemblies through IsSuppressed.
                        m_BrowserTypeForm.ContainsSuppressed = ContainsSuppressed(assyDoc.ComponentDefinition.Occurrences);
                    }

                    // Blocks until the form closes. Every apply from the user re-enters
                    // ExecuteCommand from inside this call.
                    m_BrowserTypeForm.ShowDialog();
                }
                else
                {
                    MessageBox.Show(Resources.IDS_NOASMDOC, Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                // The same failure text is shown in a message box and also left on the status bar.
                MessageBox.Show(Resources.IDS_CANTDISPRENAME, Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                StandardAddInServer.InventorApplication.StatusBarText = Resources.IDS_CANTDISPRENAME;
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Provides implementation of help for the client.
        /// </summary>
        /// <remarks>
        /// This method is called when the user clicks on the Help button in the rename form.
        /// Display the help topic in the application help file.
        /// </remarks>
        protected void LinkHelp()
        {
            try
            {
                // Created lazily, so opening the form without asking for help never builds it.
                if (m_RenameUtil == null)
                {
                    m_RenameUtil = new CommandUtil();
                }

                StandardAddInServer.InventorApplication.HelpManager.DisplayHelpTopic(m_RenameUtil.HelpFileName, Resources.IDS_HTML_RENAME);
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// When use ChangeManager, substitute component will not be replaced, and suppressed component will be lost reference. so don't use ChangeManager 
        /// Execute this command
        /// </summary>
        protected override void RunRequest()
        {
            try
            {
                // A binary (ordinal) comparison against empty. With no name chosen, the error flag
                // is set for ExecuteCommand to report and nothing is renamed.
                if (Operators.CompareString(m_strSelectedName, "", false) == 0)
                {
                    m_bErrorInRunRequest = true;
                    return;
                }

                AssemblyDocument assyDoc = (AssemblyDocument)StandardAddInServer.InventorApplication.ActiveEditObject;
                if (assyDoc != null)
                {
                    // One set is created per run and passed by reference, so every level of
                    // RenameOccurrences shares the same collection.
                    HashSet<Document> renamedDocs = new HashSet<Document>();
                    RenameOccurrences(assyDoc.ComponentDefinition.Occurrences, ref renamedDocs);

                }
                // Update
                assyDoc.Update();
            }
            catch (Exception exc)
            {
                // Any failure during the rename or the update only sets the error flag.
                // ExecuteCommand decides whether to show a message.
                ProjectData.SetProjectError(exc);
                m_bErrorInRunRequest = true;
                ProjectData.ClearProjectError();
            }
        }

        protected override void CreateXMLData()
        {
            try
            {
                // make sure that an assembly document is open
                AssemblyDocument doc = (AssemblyDocument)StandardAddInServer.InventorApplication.ActiveEditObject;
                // The name is read from the combo box text, so this must run while the form is
                // still open. ExecuteCommand calls it before Execute so RunRequest sees the
                // current choice.
                m_strSelectedName = m_BrowserTypeForm.cboBrowserType.Text;

                // The name is saved under the same element key that SetDatafromXML reads back.
                IAssToolsXMLUtil objXML = new IAssToolsXMLUtil();
                objXML.ICreateXMLDoc();

                // save the data to the xml
                objXML.IAddElement(Resources.IDS_XML_SELECETEDNAME, m_strSelectedName);

                SaveXMLData(objXML.IGetXMLString());
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                ProjectData.ClearProjectError();
            }
        }

        protected override void SetDatafromXML()
        {
            try
            {
                IAssToolsXMLUtil objXML = new IAssToolsXMLUtil();
                objXML.ILoadXML(GetXMLData());
                // If loading or lookup throws, the previous value of m_strSelectedName is kept.
                m_strSelectedName = objXML.IGetElementValue(Resources.IDS_XML_SELECETEDNAME);
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                ProjectData.ClearProjectError();
            }
        }

        protected override void ExecuteCommand()
        {
            try
            {
                Inventor.Application invApp = StandardAddInServer.InventorApplication;
                Document doc = (Document)invApp.ActiveEditObject;
                if ((doc != null) && (doc.Type == ObjectTypeEnum.kAssemblyDocumentObject) &&
                    (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject))
                {
                    // The processor is created on the first apply and reused on each later apply
                    // within the same command.
                    if (ChangeProcessor == null)
                    {
                        CreateChangeProcessor();
                    }

                    AssemblyDocument assyDoc = (AssemblyDocument)invApp.ActiveEditObject;

                    //' This is the function that is called when the user clicks OK.
                    CreateXMLData();

                    //' Connect the handlers.
                    ConnectProcessorHandler();

                    // After this returns, the error flag left by RunRequest decides whether the
                    // user is warned.
                    ChangeProcessor.Execute(assyDoc);

                    // The warning is shown only for an interactive run. A replay with an error
                    // stays silent. The flag is then cleared so the next apply starts clean.
                    if (!m_bReplay & m_bErrorInRunRequest)
                    {
                        Microsoft.VisualBasic.Interaction.MsgBox(Resources.IDS_CANTCOMPLETEREN, MsgBoxStyle.Exclamation);
                    }
                    m_bErrorInRunRequest = false;

                    // update browser view
                    Document activeDoc = invApp.ActiveDocument;
                    // When the assembly being edited is not the active document, for example
                    // during in-place editing inside a larger assembly, that document's browser
                    // pane is refreshed so the new names show. This happens only if the document
                    // has at least one view.
                    if (!activeDoc.Equals(assyDoc) && (activeDoc.Views.Count > 0))
                    {
                        BrowserPaneObject browserPane = activeDoc.BrowserPanes["AmBrowserArrangement"];
                        if (browserPane != null)
                        {
                            browserPane.Update();
                        }
                    }
                }
                else
                {
                    MessageBox.Show(Resources.IDS_NOASMDOC, Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                Microsoft.VisualBasic.Interaction.MsgBox(Resources.IDS_CANTCOMPLETEREN, MsgBoxStyle.Exclamation);
                ProjectData.ClearProjectError();
            }

        }

        protected override void StopCommand()
        {
            try
            {
                // The base stop runs first, then the form is dealt with.
                base.StopCommand();

                // clear the browser name
                if (!m_BrowserTypeForm.IsClosing)
                {
                    m_BrowserTypeForm.BrowserRenameFinished -= new BrowserTypeForm.BrowserRenameFinishedEventHandler(StopCommand);
                    m_BrowserTypeForm.Close();
                }
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                ProjectData.ClearProjectError();
            }
        }
        #endregion Properties and Subs


        #region general functions
        /// <summary>
        /// The loop walks the 1-based occurrence collection and stops at the first hit. For
        /// example, with three occurrences where the second is suppressed, it returns true after
        /// checking two of them. An empty collection returns false.
        /// </summary>
        private bool ContainsSuppressed(ComponentOccurrences ComponentOccurrencesCollection)
        {
            bool functionReturnValue = false;
            long i = 0;

            functionReturnValue = false;
            for (i = 1L; i <= ComponentOccurrencesCollection.Count; i += 1L)
            {
                ComponentOccurrence oChild = ComponentOccurrencesCollection[(int)i];
                if (IsSuppressed(oChild))
                {
                    functionReturnValue = true;
                    break;
                }
            }

            return functionReturnValue;

        }
        /// <summary>
        /// The checks run in this order: a substitute occurrence gives false; suppressed gives
        /// true; a missing reference gives true; a part gives false; an assembly that is not a
        /// representation definition recurses into its sub-occurrences. Anything else gives false.
        /// </summary>
        private bool IsSuppressed(ComponentOccurrence ComponentOccurrence)
        {
            bool functionReturnValue = false;

            try
            {
                // not handle substitute component
                if (ComponentOccurrence.IsSubstituteOccurrence)
                {
                    functionReturnValue = false;
                    return functionReturnValue;
                }
                else if (ComponentOccurrence.Suppressed)
                {
                    functionReturnValue = true;
                    return functionReturnValue;
                }
                else if ((ComponentOccurrence.ReferencedDocumentDescriptor != null) && ComponentOccurrence.ReferencedDocumentDescriptor.ReferenceMissing)
                {
                    functionReturnValue = true;
                    return functionReturnValue;
                }
                else if (ComponentOccurrence.Definition.Type == ObjectTypeEnum.kPartComponentDefinitionObject)
                {
                    functionReturnValue = false;
                    return functionReturnValue;
                }
                else if (((Document)ComponentOccurrence.Definition.Document).DocumentType == DocumentTypeEnum.kAssemblyDocumentObject & ComponentOccurrence.Definition.Type != ObjectTypeEnum.kRepresentationComponentDefinitionObject &&
                            ContainsSuppressed((ComponentOccurrences)ComponentOccurrence.SubOccurrences))
                {
                    functionReturnValue = true;
                    return functionReturnValue;
                }
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                Exception exc2 = exc;

                // An occurrence that throws while being inspected counts as suppressed, so the
                // form offers the suppressed-component option whenever a component cannot be read.
                functionReturnValue = true;
                ProjectData.ClearProjectError();
                return functionReturnValue;
            }

            functionReturnValue = false;
            return functionReturnValue;
        }

        #endregion general functions

    }
}
