/*
 * Runs an Inventor command that derives each distinct, open subassembly placed directly in the
 * assembly being edited into a new part file, and registers that part as a substitute model state.
 * Executing the button shows a modal form whose events drive everything else. A refresh fills the
 * grid through GatherOccurrencesInfo, SendPopulateFileMetaDataEvent and
 * AddValuesToSubstitutesForm, in that order. A perform runs CreateSubstitutesImp, and finish stops
 * the command. The grid rows carry the source name, the new part name and a location code from the
 * first phase to the second.
 */
using System;
using Inventor;
using AssemblyBonusTools.My.Resources;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using System.Drawing;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Application = Inventor.Application;
using Color = System.Drawing.Color;

namespace AssemblyBonusTools
{
    class CreateSubstitutesButton : Button
    {
        /// <summary>
        /// Location codes stored in the Tag of grid cell 2. CreateSubstitutesImp picks the output
        /// folder by comparing that tag with these values. New rows are always tagged SOURCE_PATH.
        /// </summary>
        public const int USER_PATH = 0;
        public const int WORK_SPACE = 1;
        public const int SOURCE_PATH = 2;
        /// <summary>
        /// Created anew on each successful StartCommand. Every handler below reads it, so they can
        /// only do their work while a form exists.
        /// </summary>
        private CreateSubstitutesForm m_CreateSubstitutesForm;
        /// <summary>
        /// Status bar text captured by RefreshCommand and put back by statusBarInfo when the right
        /// mouse button is released. It is null until a refresh has run.
        /// </summary>
        string m_statusInfo;
        /// <summary>
        /// Created on the first help request and reused after that.
        /// </summary>
        CommandUtil m_CreateSubUtil;

        public CreateSubstitutesButton(string DisplayName, string InternalName, CommandTypesEnum CommandType,
                                        string ClientId, string Description = "", string Tooltip = "",
                                        string StandardIconName = null, string LargeIconName = null,
                                        ButtonDisplayEnum ButtonDisplayType = ButtonDisplayEnum.kDisplayTextInLearningMode)
            : base( DisplayName,  InternalName,  CommandType,  ClientId,  Description, 
                    Tooltip,  StandardIconName, LargeIconName,  ButtonDisplayType)
        {
        }

        protected override void ButtonDefinition_OnExecute(NameValueMap context)
        {

            try
            {
                // A second execution while the command runs closes the current form and opens a
                // fresh one. Exceptions are swallowed so a failure never propagates out of the
                // handler.
                if( m_CommandIsRunning)
                {
                    // Close the form.
                    StopCommand();
                }
                // Start the command.
                StartCommand();
            }
            catch
            {
            }
        }

        protected override void StartCommand()
        {
            try
            {
                base.StartCommand();
                Application oApplication = StandardAddInServer.InventorApplication;
                // If ActiveEditObject is not a Document, the cast throws and the catch below
                // reports it.
                Document oActiveEditDocument = (Document)oApplication.ActiveEditObject;
                // Both the object type and the document type must be assembly. Anything else, or
                // no edit object, only shows a warning.
                if (oActiveEditDocument != null
                    && oActiveEditDocument.Type == ObjectTypeEnum.kAssemblyDocumentObject
                    && oActiveEditDocument.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                {
                    // Set before ShowDialog, which blocks until the form closes, so the flag stays
                    // true for the whole life of the form.
                    m_CommandIsRunning = true;
                    m_CreateSubstitutesForm = new CreateSubstitutesForm();
                    // Each form event maps to one handler: perform creates substitutes, refresh
                    // refills the grid, finished stops the command, help opens the topic, and the
                    // status event swaps the status bar text.
                    m_CreateSubstitutesForm.CreateSubstitutesPerform += ExecuteCommand;
                    m_CreateSubstitutesForm.CreateSubstitutesRefresh += RefreshCommand;
                    m_CreateSubstitutesForm.CreateSubstitutesFinished += StopCommand;
                    m_CreateSubstitutesForm.CreateSubstitutesHelp += LinkHelp;
                    m_CreateSubstitutesForm.SetStatusBarInfo += statusBarInfo;
                    m_CreateSubstitutesForm.ShowDialog();
                }
                else
                {
                    MessageBox.Show(   Resources.IDS_NOASMDOC, Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any failure while creating or showing the form is reported both in a message box
                // and on the status bar.
                MessageBox.Show(   Resources.IDS_CANTDISPCRESUB, Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                StandardAddInServer.InventorApplication.StatusBarText = Resources.IDS_CANTDISPCRESUB;
                return;
            }
        }

        protected void LinkHelp()
        {
            try
            {
                if (m_CreateSubUtil == null)
                    m_CreateSubUtil = new CommandUtil();
                // The help file name comes from CommandUtil and the topic id from a resource
                // string. Help errors are ignored.
                StandardAddInServer.InventorApplication.HelpManager.DisplayHelpTopic(m_CreateSubUtil.HelpFileName, Resources.IDS_HTML_CREATESUB);
            }
            catch (Exception ex)
            {
            }
        }

        protected override void ExecuteCommand()
        {
            try
            {
                Application InventorApplication = StandardAddInServer.InventorApplication;
                AssemblyDocument ActiveAssemblyDocument;
                ActiveAssemblyDocument = (AssemblyDocument)InventorApplication.ActiveDocument;
                int Cnt = 0;
                // With an in-place edit active, substitutes go into the edited subassembly, which
                // is opened visibly by file name. This matches the document RefreshCommand used to
                // fill the grid.
                if (ActiveAssemblyDocument.ComponentDefinition.ActiveOccurrence == null)
                    Cnt = CreateSubstitutesImp(ActiveAssemblyDocument);
                else
                {
                    AssemblyDocument oAssyDocument = (AssemblyDocument)ActiveAssemblyDocument.ComponentDefinition.ActiveOccurrence.Definition.Document;
                    AssemblyDocument oSubAssyDoc = (AssemblyDocument)InventorApplication.Documents.Open(oAssyDocument.FullFileName, true);
                    Cnt = CreateSubstitutesImp(oSubAssyDoc);
                }

                // CreateSubstitutesImp returns the number of rows that threw, not the number that
                // succeeded. So this message appears only when at least one row failed; three rows
                // with one failure give Cnt = 1.
                if (Cnt > 0)
                {
                    MessageBox.Show(Resources.IDS_DERIVEUNSCCESS, InventorApplication.Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(  Resources.IDS_CANTCREATESUB, Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
        }

        protected override void StopCommand()
        {
            try
            {
                base.StopCommand();
                m_CommandIsRunning = false;

                // IsClosing true means the form is already shutting itself down, so it is not
                // closed again. Otherwise the finished handler is removed before Close, so a
                // finished event raised during Close cannot call StopCommand again. If no form was
                // ever created, the null access lands in the catch and is ignored.
                if (!m_CreateSubstitutesForm.IsClosing)
                {
                    m_CreateSubstitutesForm.CreateSubstitutesFinished -= StopCommand;
                    m_CreateSubstitutesForm.Close();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Handler for the form's status event. True shows the remove hint while the right mouse
        /// button is down; false restores the text saved at refresh.
        /// </summary>
        void statusBarInfo(bool isRMBDown)
        {
            try
            {
                Application oApplication = StandardAddInServer.InventorApplication;

                if (isRMBDown)
                {
                    oApplication.StatusBarText = Resources.IDS_RMBREMOVE;
                }
                else
                {
                    oApplication.StatusBarText = m_statusInfo;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns true for occurrences to leave out of the grid. The tests run in order and the
        /// first match wins; everything else returns false.
        /// </summary>
        private bool IsFilterComponent(ref ComponentOccurrence oCompOcc)
        {
            bool isFilter;
            ComponentDefinition oCompDef;
            try
            {
                oCompDef = oCompOcc.Definition;
            }
            catch (Exception)
            {
                // Occurrences whose definition cannot be read (proxy error) are skipped.
                return true;
            }
            // Filter suppressed occurrences.
            if (oCompOcc.Suppressed)
                isFilter = true;
            // Filter Shrinkwrap occurrences.
            else if (oCompDef.Type == ObjectTypeEnum.kShrinkWrapDefinitionObject)
                isFilter = true;
            // Filter ContentCenter occurrences.
            else if (oCompDef.Type == ObjectTypeEnum.kContentCenterComponentDefinitionObject)
                isFilter = true;
            // Must filter out associatively imported components and inserted i-parts
            else if ((oCompOcc.IsAssociativelyImported | oCompOcc.IsiAssemblyMember))
                isFilter = true;
            // Anything else, do not filter.
            else
                isFilter = false;

            return isFilter;
        }

        /// <summary>
        /// Offers the proposed file names to FileUIEvents.PopulateFileMetadata listeners. Returns
        /// false only when a listener cancels; when one reports the event handled, copies the
        /// names it supplied back into valuesArray. Otherwise the proposed names stay.
        /// </summary>
        private bool SendPopulateFileMetaDataEvent(ref ArrayList valuesArray, ref Application InventorApplication)
        {
            // The default false covers every handling code other than the two tested below.
            bool result = default;
            // The In argument to this method should contain an ObjectCollection of all of the single value
            // fileMetadata objects.
            TransientObjects transObjs = InventorApplication.TransientObjects;
            ObjectCollection objCol;
            objCol = transObjs.CreateObjectCollection(System.Reflection.Missing.Value);

            ArrayList fileMetadataArray = new ArrayList();
            // One FileMetadata is built per entry, in entry order. fileMetadataArray keeps them
            // indexed so the names can be paired back to valuesArray by position. Element 1, the
            // proposed new name, serves as both display name and full file name.
            foreach (string[] var in valuesArray)
            {

                string fromFile = var[1];
                FileMetadata fileMetadata;
                fileMetadata = transObjs.CreateFileMetadata(System.Reflection.Missing.Value);
                fileMetadata.DisplayName = fromFile;
                fileMetadata.FullFileName = fromFile;
                fileMetadataArray.Add(fileMetadata);
                objCol.Add(fileMetadata);
            }

            // The second argument (a file type string) is passed empty.
            // The fourth "out" argument will return either HandlingCodeEnum.kEventHandled, which tells the caller
            // not to fire the "default" behavior, or kEventNotHandled, which will have to resort to the "default"
            // toolkit behavior for handling the rename.

            string strFileTypes = "";
            NameValueMap eventContext;
            HandlingCodeEnum handlingCode;
            eventContext = transObjs.CreateNameValueMap();
            // Listeners receive the command's internal name under CommandName, so they can tell
            // which command is asking.
            eventContext.Add("CommandName", m_InternalName);
            InventorApplication.FileUIEvents.PopulateFileMetadata(objCol, strFileTypes, eventContext, out handlingCode);
            // When a handler cancels, false is returned and RefreshCommand stops the whole
            // command instead of filling the grid.
            if (handlingCode == HandlingCodeEnum.kEventNotHandled)
            {
                result = true;
            }
            else if (handlingCode == HandlingCodeEnum.kEventHandled)
            {
                // Having these checkboxes checked causes a problem with Check-In files that may
                // already exist.  Since an event will be already generated, we can simply take
                // care of the renaming stuff here.
                m_CreateSubstitutesForm.cbPrefix.Checked = false;
                m_CreateSubstitutesForm.cbSuffix.Checked = false;

                object fileNdx;
                // Walks positions 0 to Count-1 over both lists in parallel. The FileName a
                // listener returned replaces element 1, the grid's new-name column.
                for (fileNdx = 0; Conversions.ToDouble(fileNdx) <= valuesArray.Count - 1; fileNdx = Conversions.ToDouble(fileNdx) + 1)
                {
                    string newName = ((FileMetadata)fileMetadataArray[Conversions.ToInteger(fileNdx)]).FileName;
                    string iamType = Resources.IDS_FILETYPE_PART;
                    // The part extension is appended only when the returned name does not contain
                    // it anywhere. For example, Sub_Frame gets it added, while a name already
                    // containing it is left alone.
                    if (newName.LastIndexOf(iamType) == -1)
                    {
                        newName = newName + iamType;
                    }

                    ((string[])valuesArray[Conversions.ToInteger(fileNdx)])[1] = newName;
                }

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Adds one grid row per collected subassembly. valuesArray and oSubAssyDocs must have the
        /// same length and order, which GatherOccurrencesInfo ensures by adding to both together.
        /// Also records the lowercase names of every model state in those subassemblies in
        /// strExistingLODNames, without duplicates.
        /// </summary>
        private void AddValuesToSubstitutesForm(ref ArrayList valuesArray, ref ArrayList oSubAssyDocs)
        {
            object indx;
            string[] values;
            AssemblyDocument oAssyDocs;
            DataGridViewRowCollection rows;
            object[] data;
            int addedindx;
            object name;
            object path;
            int fileNamePos;
            string filePath;
            ModelState MdlState;

            for (indx = 0; Conversions.ToDouble(indx) <= oSubAssyDocs.Count - 1; indx = Conversions.ToDouble(indx) + 1)
            {
                values = (string[])valuesArray[Conversions.ToInteger(indx)];
                oAssyDocs = (AssemblyDocument)oSubAssyDocs[Conversions.ToInteger(indx)];
                rows = m_CreateSubstitutesForm.dgvSubAssembly.Rows;
                // Row columns are the original file name, the new part name and the location text.
                // Cell 0's tag holds the full document name that CreateSubstitutesImp later opens,
                // and cell 2's tag holds the SOURCE_PATH code.
                data = new[] { values[0], values[1], Resources.IDS_SOURCEPATH };
                addedindx = rows.Add(data);
                name = values[2];
                rows[addedindx].Cells[0].Tag = name;
                rows[addedindx].Cells[2].Tag = SOURCE_PATH;
                path = values[3];
                name = values[4];
                // The conflict test looks in the source folder. For C:\Work\Frame.iam, the path is
                // C:\Work\ followed by element 4, the name as first proposed, before any listener
                // changed element 1.
                fileNamePos = Conversions.ToString(path).LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                filePath = Conversions.ToString(path).Substring(0, fileNamePos + 1) + Conversions.ToString(name);
                var fileInfo = new FileInfo(filePath);
                if (fileInfo.Exists)
                {
                    // An existing file turns the new name red and flags the form, but the row is
                    // still added.
                    rows[addedindx].Cells[1].Style.ForeColor = Color.Red;
                    m_CreateSubstitutesForm.IsNameConflict = true;
                }


                // Now takecare of the already defined MS in the file.
                foreach (ModelState MdlState_loopVariable in oAssyDocs.ComponentDefinition.ModelStates)
                {
                    MdlState = MdlState_loopVariable;
                    if (!m_CreateSubstitutesForm.strExistingLODNames.Contains(MdlState.Name.ToLower()))
                        m_CreateSubstitutesForm.strExistingLODNames.Add(MdlState.Name.ToLower());
                }
            }
        }

        /// <summary>
        /// Collects one entry per distinct subassembly file among the direct occurrences of
        /// oCompOccs. Filtered occurrences and any whose document is not an open assembly are
        /// skipped. Results go into outValuesArray and outSubAssyDocs at matching positions, and
        /// LstDistinctAssyNames serves as the duplicate check.
        /// </summary>
        private void GatherOccurrencesInfo(ref ComponentOccurrences oCompOccs, ref Application InventorApplication, ref ArrayList LstDistinctAssyNames, ref ArrayList outValuesArray, ref ArrayList outSubAssyDocs)
        {
            {
                object CompOcc;
                int loopTo = oCompOccs.Count;
                // The occurrence collection is indexed from 1, so the loop runs from 1 to loopTo
                // inclusive.
                for (CompOcc = 1; Conversions.ToDouble(CompOcc) <= loopTo; CompOcc = Conversions.ToDouble(CompOcc) + 1)
                {
                    ComponentOccurrence oCompOcc;
                    oCompOcc = oCompOccs[Conversions.ToInteger(CompOcc)];
                    if (IsFilterComponent(ref oCompOcc) == false)
                    {
                        ComponentDefinition oCompDef;
                        try
                        {
                            oCompDef = oCompOccs[Conversions.ToInteger(CompOcc)].Definition;
                        }
                        catch (Exception ex)
                        {
                            // Some component occurrence definitions may return an proxy error (pointing
                            // to a point in the assembly with the component occurrence has been deleted).
                            // This is some kind of bug in InventorMfg.dll, but we will just ignore these
                            // errors here.
                            continue;
                        }

                        Document oCompDoc = (Document)oCompDef.Document;
                        // Only direct children are examined; nothing inside a child subassembly is
                        // visited.
                        if (oCompDoc != null && oCompDoc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject && oCompDoc.Open)
                        {
                            object valuesArray;
                            object VBtmpHldr1;
                            object VBtmpHldr2;
                            AssemblyDocument oAssyDoc = (AssemblyDocument)oCompDef.Document;
                            string fullDocName = oAssyDoc.FullDocumentName;
                            object fullFileName = InventorApplication.FileManager.GetFullFileName(fullDocName);
                            // Two occurrences of the same file give one row. The first adds its
                            // file name to the list, and the second finds it there.
                            if (!LstDistinctAssyNames.Contains(fullFileName))
                            {
                                LstDistinctAssyNames.Add(fullFileName);
                                // Get the name of the file w/o the directory path.
                                int lastSlashIndex = Conversions.ToString(fullFileName).LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                                object slashSplitFileName = Conversions.ToString(fullFileName).Substring(lastSlashIndex + 1);
                                // A file name with no dot makes LastIndexOf return -1 and
                                // Substring throw, which RefreshCommand's inner catch reports.
                                object fileNameNoExt = Conversions.ToString(slashSplitFileName).Substring(0, Conversions.ToString(slashSplitFileName).LastIndexOf("."));
                                VBtmpHldr1 = "";
                                VBtmpHldr2 = "";
                                // Check to see if Prefix & Suffix checkboxes were checked and add them as needed.
                                if (m_CreateSubstitutesForm.cbPrefix.Checked == true)
                                {
                                    VBtmpHldr1 = m_CreateSubstitutesForm.txtPrefix.Text;
                                }

                                if (m_CreateSubstitutesForm.cbSuffix.Checked == true)
                                {
                                    VBtmpHldr2 = m_CreateSubstitutesForm.txtSuffix.Text;
                                }

                                // Worked example: C:\Work\Frame.iam with prefix Sub_ checked and
                                // suffix unchecked gives Sub_Frame followed by the part extension
                                // resource. Unchecked boxes contribute empty strings.
                                valuesArray = Conversions.ToString(VBtmpHldr1) + fileNameNoExt + Conversions.ToString(VBtmpHldr2) + Resources.IDS_FILETYPE_PART;
                                // Collect the values for a grid row.
                                string[] addThis = { Conversions.ToString(slashSplitFileName), Conversions.ToString(valuesArray), Conversions.ToString(fullDocName), Conversions.ToString(fullFileName), Conversions.ToString(valuesArray) };
                                outValuesArray.Add(addThis);
                                outSubAssyDocs.Add(oAssyDoc);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid from scratch, so it can run repeatedly. It clears rows and known model
        /// state names, captures the current status text, and resolves the target assembly the same
        /// way ExecuteCommand does. It then gathers entries, offers names to listeners and fills
        /// the grid, in that order.
        /// </summary>
        private void RefreshCommand()
        {
            ModelState MdlState;

            try
            {
                m_CreateSubstitutesForm.dgvSubAssembly.Rows.Clear();
                m_CreateSubstitutesForm.strExistingLODNames.Clear();

                Application InventorApplication = StandardAddInServer.InventorApplication;
                AssemblyDocument ActiveAssemblyDocument;

                m_statusInfo = InventorApplication.StatusBarText;

                Document oActiveEditDoc = (Document)InventorApplication.ActiveEditObject;
                if (oActiveEditDoc != null
                    && oActiveEditDoc.Type == ObjectTypeEnum.kAssemblyDocumentObject
                    && oActiveEditDoc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                {
                    try
                    {
                        // Get a reference to the active document.  Because we have run through the
                        // first test above, we know that this is an assembly document.
                        ActiveAssemblyDocument = (AssemblyDocument)InventorApplication.ActiveDocument;
                        // Check to see if this is in-place edit
                        if (ActiveAssemblyDocument.ComponentDefinition.ActiveOccurrence != null)
                        {
                            // During an in-place edit, the grid lists the children of the edited
                            // subassembly instead of the top assembly.
                            ActiveAssemblyDocument = (AssemblyDocument)ActiveAssemblyDocument.ComponentDefinition.ActiveOccurrence.Definition.Document;
                        }

                        // The target's own model state names go in first, lowercased.
                        // AddValuesToSubstitutesForm then adds the children's names.
                        foreach (ModelState MdlState_loopVariable in ActiveAssemblyDocument.ComponentDefinition.ModelStates)
                        {
                            MdlState = MdlState_loopVariable;
                            m_CreateSubstitutesForm.strExistingLODNames.Add(MdlState.Name.ToLower());
                        }

                        string workspacePath = InventorApplication.FileLocations.Workspace;
                        // Adding the work space path item to the context menu
                        m_CreateSubstitutesForm.ctmFileLocation.Items[1].Tag = workspacePath;

                        // Loop through the immediate children subassemblies of this document and
                        // find out their full name and file name for displaying and renaming.
                        ArrayList LstDistinctAssyNames = new ArrayList();
                        ArrayList values = new ArrayList();
                        ArrayList subAssyDocsCol = new ArrayList();
                        ComponentOccurrences oCompOccs = ActiveAssemblyDocument.ComponentDefinition.Occurrences;
                        GatherOccurrencesInfo(ref oCompOccs, ref InventorApplication, ref LstDistinctAssyNames, ref values, ref subAssyDocsCol);

                        if (SendPopulateFileMetaDataEvent(ref values, ref InventorApplication) == false)
                        {
                            StopCommand();
                            return;
                        }
                        // Must run after the metadata event, which may have rewritten the new
                        // names and cleared the prefix and suffix boxes.
                        AddValuesToSubstitutesForm(ref values, ref subAssyDocsCol);
                    }
                    catch (Exception ex)
                    {
                        // Failures after the document check are reported as an initialisation
                        // error. Rows added before the failure stay in the grid.
                        MessageBox.Show(   Resources.IDS_ERRORINIT, Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    MessageBox.Show(   Resources.IDS_NOACTIVEASM, Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(   Resources.IDS_CANTPREPOP, Resources.IDS_ASMTOOLS, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
        }

        /// <summary>
        /// Creates one model state named from txtLODName on the target assembly, then processes
        /// grid rows in order. For each row, it opens the source subassembly invisibly and derives
        /// it into a new part made from the international-unit ISO template. It saves that part
        /// under the new name, adds a substitute model state of the same name to the subassembly
        /// and saves it, then switches matching occurrences in the target. Returns the count of
        /// rows that threw; a skipped read-only row is not counted.
        /// </summary>
        public int CreateSubstitutesImp(AssemblyDocument ActiveAssemblyDocument)
        {
            Application InventorApplication = StandardAddInServer.InventorApplication;
            AssemblyComponentDefinition oAssyCompDef;
            oAssyCompDef = ActiveAssemblyDocument.ComponentDefinition;
            string ModelStateName = m_CreateSubstitutesForm.txtLODName.Text;
            // This call sits outside the per-row try, so a failure here reaches ExecuteCommand's
            // catch and no row is processed.
            oAssyCompDef.ModelStates.Add(ModelStateName);
            int errcnt = 0, indx;

            DataGridViewRowCollection rows = m_CreateSubstitutesForm.dgvSubAssembly.Rows;

            for (indx = 0; indx <= rows.Count - 1; indx += 1)
            {
                // Unselect current selected rows and select processing row.
                m_CreateSubstitutesForm.dgvSubAssembly.ClearSelection();
                m_CreateSubstitutesForm.dgvSubAssembly.Rows[indx].Selected = true;
                m_CreateSubstitutesForm.dgvSubAssembly.Refresh();

                AssemblyDocument oActAssyDoc = null;
                PartDocument oDestPartDoc = null;
                try
                {
                    DataGridViewRow row = rows[indx];
                    InventorApplication.StatusBarText = string.Format(Resources.IDS_CREATEFROM, row.Cells[0].Value);
                    // full name
                    string fileName = Conversions.ToString(row.Cells[0].Tag);
                    // Cell 0's tag holds the full document name. GetFullFileName turns it into a
                    // file path for FileInfo and for matching occurrences below.
                    string fullFileName = InventorApplication.FileManager.GetFullFileName(fileName);

                    // test check out status
                    FileInfo attri = new FileInfo(fullFileName);

                    // A read-only source file prompts the user. Yes clears the attribute so the
                    // subassembly can be saved later; No skips the row with continue, and the
                    // finally block then finds both documents null.
                    if (attri.IsReadOnly)
                    {
                        // saved
                        if (Microsoft.VisualBasic.Interaction.MsgBox(  string.Format(Resources.IDS_CANTSAVED, row.Cells[0].Value.ToString()), MsgBoxStyle.YesNo, null) == MsgBoxResult.Yes)
                            attri.IsReadOnly = false;
                        else
                            continue;
                    }

                    oActAssyDoc = (AssemblyDocument)InventorApplication.Documents.Open( fileName, false);
                    oDestPartDoc = (PartDocument)InventorApplication.Documents.Add( DocumentTypeEnum.kPartDocumentObject,
                                                                                   InventorApplication.FileManager.GetTemplateFile( DocumentTypeEnum.kPartDocumentObject, 
                                                                                   SystemOfMeasureEnum.kInternationalSystemOfMeasure, DraftingStandardEnum.kDrafting_ISODraftingStandard),
                                                                                    false);

                    // derive the assembly into the new part
                    DerivedAssemblyDefinition DADef;
                    DADef = oDestPartDoc.ComponentDefinition.ReferenceComponents.DerivedAssemblyComponents.CreateDefinition(Conversions.ToString(fileName));
                    // ReducedMemoryMode is set on the definition before it is added to the part.
                    DADef.ReducedMemoryMode = true;
                    oDestPartDoc.ComponentDefinition.ReferenceComponents.DerivedAssemblyComponents.Add(DADef);

                    // the new file name
                    string filePath = "";
                    FileInfo fileInfo = new FileInfo(Conversions.ToString(fullFileName));

                    // The tag picks the folder: SOURCE_PATH uses the source file's directory,
                    // USER_PATH uses the text in cell 2, and WORK_SPACE uses the workspace path
                    // stored on the menu item.
                    if (Operators.ConditionalCompareObjectEqual(row.Cells[2].Tag, SOURCE_PATH, false))
                    {
                        filePath = fileInfo.Directory.FullName;
                    }
                    else if (Operators.ConditionalCompareObjectEqual(row.Cells[2].Tag, USER_PATH, false))
                    {
                        filePath = Conversions.ToString(row.Cells[2].Value);
                    }
                    else if (Operators.ConditionalCompareObjectEqual(row.Cells[2].Tag, WORK_SPACE, false))
                    {
                        filePath = Conversions.ToString(m_CreateSubstitutesForm.ctmFileLocation.Items[1].Tag);
                    }

                    // A trailing separator is added unless one is present. C:\Out becomes C:\Out\
                    // before the new name from cell 1 is appended, while C:\Out\ is used as is.
                    if (!(filePath.EndsWith(@"\") || filePath.EndsWith("/")))
                    {
                        // need the end path character
                        filePath = filePath + System.IO.Path.DirectorySeparatorChar;
                    }

                    // The part is saved under this path, and the same path is then passed to
                    // AddSubstitute.
                    string newfileName = filePath + Conversions.ToString(row.Cells[1].Value);

                    // rename the file name
                    oDestPartDoc.SaveAs(newfileName, false);

                    // apply a new model state to the file
                    ModelState mdlstate = oActAssyDoc.ComponentDefinition.ModelStates.AddSubstitute(newfileName, ModelStateName);
                    // save
                    oActAssyDoc.Save2();

                    // Now set all of the sub assy comp occs that match the substituted file to the new model state we just created
                    ComponentOccurrences oOccs = oAssyCompDef.Occurrences;
                    // Only the target's direct occurrences are checked. Each unsuppressed one
                    // whose document file equals the source file switches to the new substitute
                    // state.
                    foreach (ComponentOccurrence occ in oOccs)
                    {
                        if (!occ.Suppressed)
                        {
                            try
                            {
                                // oCompDef is not used further; this read only probes whether
                                // Definition can be obtained.
                                ComponentDefinition oCompDef = occ.Definition;
                            }
                            catch (Exception ex)
                            {
                                // Some component occurrence definitions may return an proxy error (pointing
                                // to a point in the assembly that the component occurrences has been deleted).
                                // This is some kind of bug in InventorMfg.dll, but we will just ignore these
                                // errors here.
                                continue;
                            }

                            if (((Document)occ.Definition.Document).FullFileName == fullFileName)
                            {
                                occ.ActiveModelState = mdlstate.Name;
                            }
                        }
                    }

                    // refresh
                    ActiveAssemblyDocument.BrowserPanes[Resources.IDS_BROWSER_ARRANGEMENT].Refresh();
                    System.Threading.Thread.Sleep(25);
                }
                catch (Exception ex)
                {
                    // Any failure in a row is counted, and the loop goes on to the next row.
                    errcnt += 1;
                }
                finally
                {
                    // Runs for every row, including skipped and failed ones, so the documents
                    // opened for that row are closed. Null means that document was never opened.
                    if (oActAssyDoc != null)
                    {
                        oActAssyDoc.Close(false);
                    }

                    if (oDestPartDoc != null)
                    {
                        oDestPartDoc.Close(false);
                    }
                }
            }

            return errcnt;
        }
    }
}
