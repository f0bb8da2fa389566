using System;
using Inventor;
using System.Windows.Forms;
namespace AssemblyBonusTools
{
    /// <summary>
    /// Static helpers shared by the create-component and save-and-replace commands; every member
    /// reads the application through StandardAddInServer.InventorApplication.
    /// </summary>
    public class AssemblyToolsUtil
    {
        /// <summary>
        /// Selects the file extension, dialog title and filter; part also covers sheet metal, and
        /// assembly also covers weldments.
        /// </summary>
        public enum ComponentType : int
        {
            PartComponent = 1,
            AssemblyComponent = 2,
        }

        /// <summary>
        /// Raw values handed to and compared against CommandManager.PromptMessage, kept as named
        /// constants so the prompt call and its cancel check stay in step.
        /// </summary>
        private const int PromptButtonBar = 4;
        private const int PromptResultCancel = 7;

        // Helper functions

        /// <summary>
        /// The work planes of a part or assembly definition (the first three are the origin planes YZ, XZ, XY).
        /// </summary>
        public static WorkPlanes GetWorkPlanes(ref ComponentDefinition CompDef)
        {
            return CompDef is PartComponentDefinition partDef ? partDef.WorkPlanes : ((AssemblyComponentDefinition)CompDef).WorkPlanes;
        }

        // Inventor will generate a filename by examining the filename and incrementing it.
        // eg. supplying "c:\temp\foo17.ipt", it'll display "c:\temp\foo18.ipt" - but Inventor
        // will also be smart enough to know if temp\foo18.ipt already exists, and make it foo19.ipt.
        // We just need to run the event to get the filename.
        // So the user can cancel out of the Save Dialog and inventor won't be offended.
        private static HandlingCodeEnum SendPopulateFileMetaDataEvent(ref string strFileName, ComponentType eComponentType, string strCommandName)
        {
            Inventor.Application iApp = StandardAddInServer.InventorApplication;
            TransientObjects transientObjs = iApp.TransientObjects;
            ObjectCollection fileCollection = transientObjs.CreateObjectCollection(Type.Missing);
            System.Collections.ArrayList listl = new System.Collections.ArrayList();
            FileMetadata fileMeta = transientObjs.CreateFileMetadata(Type.Missing);

            // Creating a filemetadata thing 
            fileMeta.DisplayName = strFileName;
            fileMeta.FullFileName = strFileName;

            // add the new thing to the lists
            listl.Add(fileMeta);
            fileCollection.Add(fileMeta);

            // Send PopulateFileMetaData event
            string context = "";
            NameValueMap cmdContext = transientObjs.CreateNameValueMap();
            HandlingCodeEnum retCode;
            cmdContext.Add("CommandName", strCommandName);

            // The event fills the shared FileMetadata object, which is also held in listl, so the
            // value read back from listl[0] below reflects any change a handler made.
            iApp.FileUIEvents.PopulateFileMetadata(fileCollection, context, cmdContext, out retCode);
            // Cancelled and handled results skip this block, so strFileName is returned exactly as
            // the handler left it.
            if (retCode == HandlingCodeEnum.kEventNotHandled)
            {
                // If an event handler didn't overide our new file name, changed it to the intended type
                FileMetadata UIEnteredMetadata = (FileMetadata)listl[0];
                // A null or empty FileName is passed back unchanged and gets no extension
                // appended.
                strFileName = UIEnteredMetadata.FileName;
                if (!string.IsNullOrEmpty(strFileName))
                {
                    string FileExtension = AssemblyBonusTools.My.Resources.Resources.IDS_FILETYPE_PART;

                    if (eComponentType == ComponentType.AssemblyComponent)
                    {
                        FileExtension = AssemblyBonusTools.My.Resources.Resources.IDS_FILETYPE_ASSM;
                    }

                    // This only checks that the extension text appears somewhere in the name, not
                    // that it ends the name; "foo" becomes "foo" plus the part extension, while a
                    // name already holding it anywhere is left alone.
                    if (strFileName.LastIndexOf(FileExtension) == -1)
                    {
                        strFileName += FileExtension;
                    }
                }
            }

            return retCode;
        }

        //Shows a Save File Dialog and returns the Save File Path

        public static bool GetNewFileNameFromUser(ComponentType eComponentType, ref string strFileName, string strCommandName)
        {
            bool functionReturnValue = false;

            //fire PopulateFileMetaData Event

            HandlingCodeEnum eventRetCode = SendPopulateFileMetaDataEvent(ref strFileName, eComponentType, strCommandName);
            // A handler that cancels stops the command before any dialog is shown, and strFileName
            // keeps whatever the event set.
            if (eventRetCode == HandlingCodeEnum.kEventCanceled)
            {
                return false;
            }

            Inventor.Application iApp = StandardAddInServer.InventorApplication;
            Inventor.FileDialog fileDialog = null;
            iApp.CreateFileDialog(out fileDialog);

            Inventor.FileDialog fileDlgObj = fileDialog;

            // Any other component type leaves the dialog's default title and filter.
            if (eComponentType == ComponentType.PartComponent)
            {
                fileDlgObj.DialogTitle = AssemblyBonusTools.My.Resources.Resources.IDS_CREPART;
                fileDlgObj.Filter = AssemblyBonusTools.My.Resources.Resources.IDS_FILTER_PART;
            }
            else if (eComponentType == ComponentType.AssemblyComponent)
            {
                fileDlgObj.DialogTitle = AssemblyBonusTools.My.Resources.Resources.IDS_CREASM;
                fileDlgObj.Filter = AssemblyBonusTools.My.Resources.Resources.IDS_FILTER_ASM;
            }

            // Set dialog properties:
            fileDlgObj.CancelError = true;
            fileDlgObj.FileName = strFileName;

            // Only the local alias is dropped; fileDialog still refers to the same dialog and is
            // used for ShowSave and reading the result.
            fileDlgObj = null;
            try
            {
                // Show Save dialog
                fileDialog.ShowSave();
            }
            catch (Exception ex)
            {
                // Any exception from ShowSave, cancel or otherwise, clears the name and returns
                // false.
                strFileName = "";
                // returns false if operation is cancelled
                return false;

            }

            // The returned name is taken as the dialog gives it; the extension check in the
            // metadata step is not repeated here.
            strFileName = fileDialog.FileName;

            functionReturnValue = true;
            return functionReturnValue;
        }

        //Executes Save And Replace.  This has the same functionality as SaveAs
        public static bool ExecuteSaveAndReplace(ref string strReplacedName, ref string strSelectedName, ref ComponentOccurrence SelectedOccurrence, ref string InternalName, ref ChangeProcessor ChangeProcessor)
        {
            // Never set to true in this method, so callers always receive false, including on
            // success and on error.
            bool functionReturnValue = false;

            try
            {
                Inventor.Application iApp = StandardAddInServer.InventorApplication;

                // this is default file name given before the FileOpen Dialog is displayed.
                // If we started with test.ipt, then default filename is test-copy.ipt
                // and user can type whatever they like.
                string InitialText = ((Inventor.Document)SelectedOccurrence.Definition.Document).FullFileName.Split('\\')[((Inventor.Document)SelectedOccurrence.Definition.Document).FullFileName.Split('\\').GetUpperBound(0)].Substring(0, ((Inventor.Document)SelectedOccurrence.Definition.Document).FullFileName.Split('\\')[((Inventor.Document)SelectedOccurrence.Definition.Document).FullFileName.Split('\\').GetUpperBound(0)].LastIndexOf(".")) + AssemblyBonusTools.My.Resources.Resources.IDS_COPY + ((Inventor.Document)SelectedOccurrence.Definition.Document).FullFileName.Split('\\')[((Inventor.Document)SelectedOccurrence.Definition.Document).FullFileName.Split('\\').GetUpperBound(0)].Substring(((Inventor.Document)SelectedOccurrence.Definition.Document).FullFileName.Split('\\')[((Inventor.Document)SelectedOccurrence.Definition.Document).FullFileName.Split('\\').GetUpperBound(0)].LastIndexOf("."));

                iApp.StatusBarText = AssemblyBonusTools.My.Resources.Resources.IDS_ENTERCOMPONAME;

                //select component
                ((Inventor.Document)iApp.ActiveDocument).SelectSet.Clear();
                ((Inventor.Document)iApp.ActiveDocument).SelectSet.Select(SelectedOccurrence);

                // Definition types other than part, sheet metal, assembly and weldment keep this
                // default value of 0, which matches neither dialog branch.
                ComponentType ComponentType = default(ComponentType);

                // The single | evaluates both comparisons; the result equals || here because they
                // have no side effects.
                if (SelectedOccurrence.Definition.Type == ObjectTypeEnum.kPartComponentDefinitionObject | SelectedOccurrence.Definition.Type == ObjectTypeEnum.kSheetMetalComponentDefinitionObject)
                {
                    ComponentType = ComponentType.PartComponent;
                }
                else if (SelectedOccurrence.Definition.Type == ObjectTypeEnum.kAssemblyComponentDefinitionObject | SelectedOccurrence.Definition.Type == ObjectTypeEnum.kWeldmentComponentDefinitionObject)
                {
                    ComponentType = ComponentType.AssemblyComponent;
                }

                // Set the default filename
                string strNewFileName = InitialText;

                // InternalName is passed as the CommandName context of the metadata event.
                if (!GetNewFileNameFromUser(ComponentType, ref strNewFileName, InternalName))
                    return false;

                //Compare to check that new assembly doesn't have the same name as the assembly already open
                if (string.Compare(((Inventor.Document)iApp.ActiveDocument).FullFileName, strNewFileName) != 0)
                {
                    //Check there are no references to the new assembly name
                    if (((Inventor.Document)iApp.ActiveDocument).FindWhereUsed(strNewFileName).Count == 0)
                    {
                        // Execute runs the change processor on the active edit object, and
                        // strReplacedName carries the chosen name to it; an empty name skips this
                        // but still shows the status text.
                        if (string.Compare(strNewFileName, "") != 0)
                        {
                            strReplacedName = strNewFileName;
                            AssemblyDocument Doc = (AssemblyDocument)iApp.ActiveEditObject;
                            ChangeProcessor.Execute((_Document)Doc);
                        }
                        iApp.StatusBarText = string.Format(AssemblyBonusTools.My.Resources.Resources.IDS_COMPOREPLACEBY, SelectedOccurrence.Name, strNewFileName);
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
            catch (Exception ex)
            {
                MessageBox.Show(AssemblyBonusTools.My.Resources.Resources.IDS_CANTSAVEREPLCOMPO, AssemblyBonusTools.My.Resources.Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                StandardAddInServer.InventorApplication.StatusBarText = AssemblyBonusTools.My.Resources.Resources.IDS_CANTSAVEREPLCOMPO;
            }

            return functionReturnValue;
        }

        public static bool RunSaveAndReplace(ref string strReplacedName, ref string strSelectedName, ref bool bReplaceAll, ref ComponentOccurrence SelectedOccurrence, ref ComponentOccurrence selectedOcc)
        {
            // Returning true reports failure or nothing to do; false reports that no further error
            // handling is needed, as in the unchanged-path case.
            if (string.Compare(strSelectedName, "") == 0 | string.Compare(strReplacedName, "") == 0)
                return true;

            Inventor.Application iApp = StandardAddInServer.InventorApplication;
            // Restored only on the normal path at the end; every early return and the catch leave
            // SilentOperation as this method set it.
            bool origSilentOperation = iApp.SilentOperation;
            try
            {
                //Check there are no references to the new assembly name
                if (((Inventor.Document)iApp.ActiveDocument).FindWhereUsed(strReplacedName).Count != 0)
                    return true;

                if (selectedOcc == null)
                    return true;

                Inventor.Document SelectedDoc = null;
                SelectedDoc = (Inventor.Document)selectedOcc.Definition.Document;

                // If the file path hasn't changed at all then we don't need to do any renaming
                if (string.Compare(SelectedDoc.FullFileName, strReplacedName) == 0)
                    return false;

                // Turned off so the application can show its own prompts during SaveAs and
                // Replace2.
                iApp.SilentOperation = false;
                // SaveAs with true saves a copy, so SelectedDoc keeps its original path and any
                // unsaved edits, which is why Dirty is read straight after.
                SelectedDoc.SaveAs(strReplacedName, true);

                bool StillDirty = SelectedDoc.Dirty;
                bool StillAdaptive = selectedOcc.Adaptive;
                bool WasAdaptive = StillAdaptive;

                CommandManager iCmd = iApp.CommandManager;
                if (StillDirty || StillAdaptive)
                {
                    string message = "";
                    if (StillDirty && StillAdaptive)
                        message = string.Format(AssemblyBonusTools.My.Resources.Resources.IDS_DELETE_ADAPTIVE_DIRTY_COMP, SelectedDoc.FullFileName);
                    else if (StillAdaptive)
                        message = string.Format(AssemblyBonusTools.My.Resources.Resources.IDS_DELETE_ADAPTIVE_COMP, SelectedDoc.FullFileName);
                    else if (StillDirty)
                        message = string.Format(AssemblyBonusTools.My.Resources.Resources.IDS_DELETE_DIRTY_COMP, SelectedDoc.FullFileName);

                    // On cancel both flags are cleared, so Replace2 gets no save request and the
                    // occurrence keeps its adaptive setting.
                    if (iCmd.PromptMessage(message, PromptButtonBar) == PromptResultCancel)
                    {
                        StillDirty = false;
                        StillAdaptive = false;
                    }
                    else if (StillAdaptive)
                    {
                        // For adaptive components, we need to save them again after the replace
                        // has broken the adaptive link
                        StillDirty = true;
                    }
                }

                ComponentOccurrence SimplifiedOccurrence = null;
                // A path longer than one means the occurrence sits in a sub-assembly, and the
                // element at Count - 1 is read as its parent.
                int OccurrenceLevels = selectedOcc.OccurrencePath.Count;
                if (OccurrenceLevels > 1)
                {
                    AssemblyDocument ParentDocument = (AssemblyDocument)selectedOcc.OccurrencePath[OccurrenceLevels - 1].Definition.Document;
                    if (ParentDocument.ComponentDefinition.IsModelStateMember)
                    {
                        AssemblyDocument FactoryDoc = (AssemblyDocument)ParentDocument.ComponentDefinition.FactoryDocument;
                        // The && skips the .Open check when FactoryDoc is null, so the replace
                        // falls back to selectedOcc.
                        if (FactoryDoc != null && FactoryDoc.Open)
                        {
                            // The factory's matching model state is activated first so the lookup
                            // by name and the replace apply to that state.
                            FactoryDoc.ComponentDefinition.ModelStates[ParentDocument.ModelStateName].Activate();
                            // The name comes from SelectedOccurrence, not selectedOcc, so both
                            // must refer to the same occurrence for the lookup to find it.
                            string SelectedOccName = SelectedOccurrence.Name;
                            SimplifiedOccurrence = FactoryDoc.ComponentDefinition.Occurrences.get_ItemByName(SelectedOccName);
                        }
                    }
                }

                if (SimplifiedOccurrence != null)
                {
                    // The last argument keeps adaptivity only when the user declined to break it.
                    SimplifiedOccurrence.Replace2(strReplacedName, bReplaceAll, StillDirty, !StillAdaptive);
                    ((Inventor.Document)iApp.ActiveDocument).Update();
                }
                else
                {
                    selectedOcc.Replace2(strReplacedName, bReplaceAll, StillDirty, !StillAdaptive);
                }

                // WasAdaptive holds the state before the prompt, so this save runs even if the
                // user cancelled.
                if (WasAdaptive)
                {
                    Inventor.Document Doc = (Inventor.Document)selectedOcc.Definition.Document;
                    Doc.Dirty = true;
                    Doc.Save();
                }

                if (StillDirty)
                {
                    // Save the new document.
                    SelectedDoc.Dirty = true;
                    SelectedDoc.Save();
                }

                iApp.StatusBarText = string.Format(AssemblyBonusTools.My.Resources.Resources.IDS_COMPOREPLACEBY, selectedOcc.Name, strReplacedName);
            }
            catch (Exception ex)
            {
                // Any failure returns before SilentOperation is restored.
                return true;
            }
            iApp.SilentOperation = origSilentOperation;
            return false;
        }
    }
}
