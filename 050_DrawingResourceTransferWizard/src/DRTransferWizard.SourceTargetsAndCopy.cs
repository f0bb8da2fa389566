/*
 * Lets the user pick a source drawing and target drawings, then copies the chosen borders, title
 * blocks and sketched symbols from the source into each target. ButtonSource_Click opens the
 * source through InvUtil and fills TreeViewDrwRes, with each resource node's Tag holding its
 * definition object. ButtonAddTarget_Click checks each picked file and adds the ones that pass to
 * ListViewTargets, and the Table field maps each full path to its list item. CopyResources walks
 * the checked targets and the checked tree nodes, logs every step and calls PauseTest before each
 * copy so the Pause and Exit buttons can act. The shared skip flag stops all later copies for a
 * target once one of its steps fails, and InvSrcDrw must stay open until the run ends.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Inventor;
using Microsoft.VisualBasic;

namespace Drawing_Resource_Transfer_Wizard
{
    public partial class DRTransferWizard : System.Windows.Forms.Form
    {
        //**********************************************************
        private void InsertDrwResourcesToTreeCtrl(ref Inventor._DrawingDocument DrwDoc, ref bool ResourceAdded)
        {
            // The tree is cleared before BeginUpdate, and the flag is reset so the caller sees
            // true only when at least one node is added further down.
            TreeViewDrwRes.Nodes.Clear();
            TreeViewDrwRes.BeginUpdate();
            ResourceAdded = false;

            try
            {

                // add the root node
                TreeNode rootNode;
                // Image indexes 0 to 6 select icons by level: 0 is the root, 1 to 3 are the
                // categories and 4 to 6 are the resources in each category.
                rootNode = TreeViewDrwRes.Nodes.Add(WizardResources.GetString("IDS_DR_DRAWING_RESOURCES"));
                rootNode.Checked = true;
                rootNode.ImageIndex = 0;
                rootNode.SelectedImageIndex = 0;

                // add the resource category nodes
                TreeNode BordersNode;
                // The categories are added in the order borders, title blocks, sketched symbols.
                // CopyResources reads them back as Nodes[0], [1] and [2], so this order must not
                // change.
                BordersNode = rootNode.Nodes.Add(WizardResources.GetString("IDS_DR_BORDERS"));
                BordersNode.Checked = true;
                BordersNode.ImageIndex = 1;
                BordersNode.SelectedImageIndex = 1;

                TreeNode TitleBlocksNode;
                TitleBlocksNode = rootNode.Nodes.Add(WizardResources.GetString("IDS_DR_TITLE_BLOCKS"));
                TitleBlocksNode.Checked = true;
                TitleBlocksNode.ImageIndex = 2;
                TitleBlocksNode.SelectedImageIndex = 2;

                TreeNode SketchedSymbolsNode;
                SketchedSymbolsNode = rootNode.Nodes.Add(WizardResources.GetString("IDS_DR_SKETCHED_SYMBOLS"));
                SketchedSymbolsNode.Checked = true;
                SketchedSymbolsNode.ImageIndex = 3;
                SketchedSymbolsNode.SelectedImageIndex = 3;


                // insert the borders, title blocks and sketched symbols into the tree
                foreach (BorderDefinition def in ((Inventor.DrawingDocument)DrwDoc).BorderDefinitions)
                {
                    // Only borders filter out the default definition, so the default border is
                    // never listed or copied. Title blocks and sketched symbols have no such
                    // filter.
                    if (def.IsDefault == false)
                    {
                        DrawingSketch sketch = def.Sketch;

                        // A definition that IsSketchTransferable rejects gets no node and does not
                        // set ResourceAdded.
                        if (IsSketchTransferable(ref sketch, def.Name))
                        {
                            TreeNode node;
                            node = new TreeNode();
                            node.Text = def.Name;
                            node.Checked = true;
                            // The Tag holds the live definition from the source document.
                            // CopyResources casts it back to BorderDefinition, so a node under
                            // this category must carry only that type.
                            node.Tag = def;
                            node.ImageIndex = 4;
                            node.SelectedImageIndex = 4;
                            BordersNode.Nodes.Add(node);
                            ResourceAdded = true;
                        }
                    }
                }


                foreach (TitleBlockDefinition def in ((Inventor.DrawingDocument)DrwDoc).TitleBlockDefinitions)
                {
                    DrawingSketch sketch = def.Sketch;

                    if (IsSketchTransferable(ref sketch, def.Name))
                    {
                        TreeNode node = new TreeNode();
                        node.Text = def.Name;
                        node.Checked = true;
                        // CopyResources casts this Tag to TitleBlockDefinition.
                        node.Tag = def;
                        node.ImageIndex = 5;
                        node.SelectedImageIndex = 5;
                        TitleBlocksNode.Nodes.Add(node);
                        ResourceAdded = true;
                    }
                }

                foreach (SketchedSymbolDefinition def in ((Inventor.DrawingDocument)DrwDoc).SketchedSymbolDefinitions)
                {
                    DrawingSketch sketch = def.Sketch;

                    if (IsSketchTransferable(ref sketch, def.Name))
                    {
                        TreeNode node = new TreeNode();
                        node.Text = def.Name;
                        node.Checked = true;
                        // CopyResources casts this Tag to SketchedSymbolDefinition.
                        node.Tag = def;
                        node.ImageIndex = 6;
                        node.SelectedImageIndex = 6;
                        SketchedSymbolsNode.Nodes.Add(node);
                        ResourceAdded = true;
                    }
                }

                // handle node check marks and grayed out state
                TViewUtil.Initialize(rootNode);

            }
            catch (Exception exc)
            {

            }

            finally
            {
                // The finally block runs after an exception as well, so the EndUpdate that matches
                // the earlier BeginUpdate always runs. Any nodes already added stay in the tree
                // and are shown expanded.
                TreeViewDrwRes.ExpandAll();
                TreeViewDrwRes.EndUpdate();
            }

        }

        //**********************************************************
        private bool InsertPreview(ref string FileName)
        {
            // The method returns true only when InvAppr supplies a thumbnail and the conversion
            // succeeds. A missing thumbnail or any exception returns false and leaves the current
            // image in place.
            bool InsertPreview = false;
            try
            {

                stdole.IPictureDisp Pic = null;

                if (InvAppr.GetThumbnail(FileName, ref Pic) == false)
                {
                    InsertPreview = false;
                }
                else
                {
                    ConvertImage convertimage = new ConvertImage();
                    // IPictureToImage is called as a static method and turns the COM picture into
                    // a WinForms Image for the picture box.
                    PictureBoxPreview.Image = ConvertImage.IPictureToImage(Pic);
                    InsertPreview = true;
                }
            }
            catch (Exception exc)
            {
                InsertPreview = false;
            }

            return InsertPreview;
        }

        //**********************************************************
        private void ClearPreview()
        {
            // ImagePreviewNotAvailable is the placeholder image for a source that has no preview.
            PictureBoxPreview.Image = this.ImagePreviewNotAvailable;
        }

        //**********************************************************
        private void InitSourceControls()
        {
            // Resets every source-page control to empty. The button handler calls this before
            // opening a new source and again when the source turns out to have no resources.
            TextBoxSrcDrw.Text = string.Empty;
            TreeViewDrwRes.Nodes.Clear();
            ClearPreview();
        }

        //*************************************
        private string GetDirectory(string path)
        {
            string Directory;
            // For a root path such as "C:\", GetDirectoryName returns null. In that case
            // GetPathRoot supplies "C:\", so a folder is still stored.
            Directory = System.IO.Path.GetDirectoryName(path);

            if (Directory == null)
            {
                Directory = System.IO.Path.GetPathRoot(path);
            }
            return Directory;
        }


        //**********************************************************
        private void ButtonSource_Click(object sender, System.EventArgs e)
        {
            // The dialog starts from the file name and folder remembered through RegUtil.
            OpenSourceFileDialog.FileName = RegUtil.ReadSourceFilename();
            OpenSourceFileDialog.InitialDirectory = RegUtil.ReadSourceInitialFolder();

            // A remembered folder that no longer exists is replaced by an empty string, so the
            // dialog falls back to its own default folder.
            if (System.IO.Directory.Exists(OpenSourceFileDialog.InitialDirectory) == false)
            {
                OpenSourceFileDialog.InitialDirectory = string.Empty;
            }

            DialogResult result;

            result = OpenSourceFileDialog.ShowDialog(this);

            if (result == DialogResult.OK)
            {
                // Picking the file that is already shown does nothing apart from the final
                // ProcessEvents, so the open drawing and the tree stay as they are.
                if (TextBoxSrcDrw.Text != OpenSourceFileDialog.FileName)
                {
                    string sSrcFilename = OpenSourceFileDialog.FileName;
                    // The name is passed by reference, so it is written back to the dialog in case
                    // IsInventorFile changed it.
                    bool IsInvFile = InvAppr.IsInventorFile(ref sSrcFilename);
                    OpenSourceFileDialog.FileName = sSrcFilename;

                    if (IsInvFile == false)
                    {
                        string sMsg;
                        sMsg = WizardResources.GetString("IDS_SOURCE_FILES_SELECT_WARNING_MSG");
                        MsgDialogs.WarningDlg(ref sMsg);
                        ProcessEvents();
                        return;
                    }

                    // The busy cursor is on from here, and every early return below turns it off
                    // again.
                    SetCursor(true);
                    ProcessEvents();

                    // The old tree and preview are cleared before anything new is opened, so a
                    // failure further down leaves an empty source page rather than stale data.
                    InitSourceControls();

                    // The name and folder are saved before the read check, so even a choice that
                    // later fails is remembered for the next time the dialog opens.
                    RegUtil.WriteSourceFilename(System.IO.Path.GetFileName(OpenSourceFileDialog.FileName));
                    RegUtil.WriteSourceInitialFolder(GetDirectory(OpenSourceFileDialog.FileName));

                    // The previous source drawing is closed first. InvSrcDrw then stays null until
                    // OpenDrawing succeeds.
                    if (InvSrcDrw != null)
                    {
                        InvUtil.CloseDrawing(ref InvSrcDrw);
                        InvSrcDrw = null;
                    }


                    if (RWCheckUtil.CanRead(OpenSourceFileDialog.FileName) == false)
                    {
                        string sMsg;
                        sMsg = WizardResources.GetString("IDS_OPEN_FOR_READ_FAILED");
                        MsgDialogs.ErrorDlg(ref sMsg);
                        ClearStatusText();
                        UpdateControls();
                        SetCursor(false);
                        return;
                    }

                    ProcessEvents();


                    // use invertor / apprentice

                    {
                        string sMsg;
                        sMsg = WizardResources.GetString("IDS_STATUS_INITIALIZING_INVENTOR");
                        SetStatusText(ref sMsg);
                    }
                    InvUtil.InitInventor();
                    ClearStatusText();
                    ProcessEvents();

                    {
                        string sFilename = OpenSourceFileDialog.FileName;
                        // The preview is attempted before the drawing opens, and its result is
                        // ignored. If no thumbnail exists, the placeholder set by
                        // InitSourceControls stays.
                        InsertPreview(ref sFilename);
                        OpenSourceFileDialog.FileName = sFilename;
                        string sMsg;
                        sMsg = WizardResources.GetString("IDS_STATUS_OPENING_SOURCE_DRAWING");
                        SetStatusText(ref sMsg);
                    }
                    // OpenDrawing returning null is treated as failure. The file name is put into
                    // the {0} slot of the IDS_OPEN_FAILED text.
                    InvSrcDrw = InvUtil.OpenDrawing(OpenSourceFileDialog.FileName);
                    if (InvSrcDrw == null)
                    {
                        string sMsg;
                        sMsg = string.Format(WizardResources.GetString("IDS_OPEN_FAILED"), OpenSourceFileDialog.FileName);
                        MsgDialogs.ErrorDlg(ref sMsg);
                        this.ClearPreview();
                        ClearStatusText();
                        UpdateControls();
                        SetCursor(false);
                        return;
                    }

                    TextBoxSrcDrw.Text = OpenSourceFileDialog.FileName; // this will generate an event if we want to update the controls

                    bool ResourceAdded = false;

                    // A new FileListDlg is created for every source. Its item count is checked
                    // right after the tree is filled, so only the current source decides whether
                    // it is shown.
                    SkippedResourcesDlg = new FileListDlg();
                    SkippedResourcesDlg.SetInvAppr(InvAppr);
                    SkippedResourcesDlg.SetDlgType(FileListDlg.ListDlgType.eResourceList);
                    SkippedResourcesDlg.SetHelpFile(this.HelpFile);
                    if (GlobFontUpdated)
                    {
                        SkippedResourcesDlg.SetFont(this.Font);
                    }

                    InsertDrwResourcesToTreeCtrl(ref InvSrcDrw, ref ResourceAdded);

                    if (SkippedResourcesDlg.ListViewSkippedFiles.Items.Count > 0)
                    {
                        SkippedResourcesDlg.ShowDialog(this);
                    }


                    // A drawing with no transferable resource is closed and the page is fully
                    // reset, leaving no source selected.
                    if (ResourceAdded == false)
                    {
                        string sMsg;
                        sMsg = WizardResources.GetString("IDS_OPEN_NO_DRW_RESOURCES");
                        MsgDialogs.ErrorDlg(ref sMsg);
                        InvUtil.CloseDrawing(ref InvSrcDrw);
                        InvSrcDrw = null;
                        InitSourceControls();
                        ClearPreview();
                        ClearStatusText();
                        SetCursor(false);
                        UpdateControls();
                        return;
                    }

                    ClearStatusText();
                    SetCursor(false);
                    UpdateControls();
                    ControlSetFocus(NextButton);
                }
            }

            // This also runs when the dialog is cancelled or the same file is picked again.
            ProcessEvents();

        }


        //**********************************************************
        private void AddFileToFileList(ref string FullFilename)
        {
            // The item shows the bare file name, the subitem shows the folder, and the Tag keeps
            // the full path that CopyResources opens later.
            System.Windows.Forms.ListViewItem Item = new System.Windows.Forms.ListViewItem((System.IO.Path.GetFileName(FullFilename)));
            Item.Checked = true;
            Item.Tag = FullFilename;
            Item.SubItems.Add(System.IO.Path.GetDirectoryName(FullFilename));
            ListViewTargets.Items.Add(Item);
            // Table must stay in step with ListViewTargets. The Delete handler removes entries
            // from both, and FindInTargetListView checks only Table.
            Table.Add(FullFilename, Item);
        }


        //**********************************************************
        private void AutosizeColumns(ref ListView.ColumnHeaderCollection Columns)
        {
            foreach (System.Windows.Forms.ColumnHeader header in Columns)
            {
                // In WinForms, a width of -2 sizes each column to fit its header text.
                header.Width = -2;
            }
        }

        //**********************************************************
        private bool FindInTargetListView(string Filename)
        {
            bool FindInTargetListView = false;
            System.Windows.Forms.ListViewItem FoundItem;
            // The lookup is by the exact full path string, so the same file written with different
            // letter case or separators counts as new.
            FoundItem = (ListViewItem)Table[Filename];
            if (FoundItem != null)
                FindInTargetListView = true;
            else
                FindInTargetListView = false;
            return FindInTargetListView;
        }


        //**********************************************************
        private void ButtonAddTarget_Click(object sender, EventArgs e)
        {
            OpenTargetFilesDialog.InitialDirectory = RegUtil.ReadTargetInitialFolder();

            if (System.IO.Directory.Exists(OpenTargetFilesDialog.InitialDirectory) == false)
            {
                OpenTargetFilesDialog.InitialDirectory = string.Empty;
            }

            var Filenames = new System.Collections.ArrayList();
            string Path = string.Empty;

            try
            {
                WinAPIUtil OpenFileUtil = new WinAPIUtil();
                // The wrapper gets a 1,000,000-character buffer so that large multi-selections
                // fit. A false result means no files were returned, and the page is refreshed
                // without any change.
                if (OpenFileUtil.OpenFileDialog(OpenTargetFilesDialog, this.Handle, 1000000, ref Path, ref Filenames) == false) // 1,000,000 chars
                {
                    ProcessEvents();
                    UpdateControls();
                    return;
                }
            }
            catch (Exception exc)
            {
                return;
            }


            // The folder is remembered only after files have been picked.
            RegUtil.WriteTargetInitialFolder(Path);

            ProcessEvents();
            SetCursor(true);

            // *************** start
            FileListDlg FLDlg = new FileListDlg();
            FLDlg.SetHelpFile(this.HelpFile);
            if (GlobFontUpdated)
            {
                FLDlg.SetFont(this.Font);
            }
            {
                string sMsg = WizardResources.GetString("IDS_STATUS_ADDING_TARGET_DRAWINGS"); ;
                SetStatusText(ref sMsg);
            }
            int NumDrwAdded = 0;
            ListViewTargets.BeginUpdate();
            foreach (object iFilename in Filenames)
            {
                string Filename = Convert.ToString(iFilename);
                // The folder and name are joined directly, so Path must already end with a
                // separator for the result to be a valid path.
                string FullFilename = Path + Filename;

                // *************** self
                if (string.Compare(FullFilename, InvSrcDrw.FullFileName, false) == 0)
                {
                    string sMsg = WizardResources.GetString("IDS_CHECK_RESULT_SAME_AS_SOURCE");
                    FLDlg.Add(ref FullFilename, ref sMsg);
                }

                // *************** already added
                else if (FindInTargetListView(FullFilename) == true)
                {
                    string sMsg = WizardResources.GetString("IDS_CHECK_RESULT_ALREADY_SELECTED");
                    FLDlg.Add(ref FullFilename, ref sMsg);
                }

                // *************** can write
                else if (RWCheckUtil.CanWrite(FullFilename) == false)
                {
                    string sMsg = WizardResources.GetString("IDS_CHECK_RESULT_CANNOT_OPEN_FOR_WRITE");
                    FLDlg.Add(ref FullFilename, ref sMsg);

                }

                else
                {
                    // *************** check file using Apprentice
                    switch (InvAppr.CheckDrawing(ref FullFilename))
                    {
                        case ApprenticeUtil.CheckResult.eOK:
                            AddFileToFileList(ref FullFilename);
                            ++NumDrwAdded;
                            break;
                        case ApprenticeUtil.CheckResult.eOpenFailed:
                            {
                                string sMsg = WizardResources.GetString("IDS_CHECK_RESULT_OPEN_FAILED");
                                FLDlg.Add(ref FullFilename, ref sMsg);
                            }
                            break;
                        case ApprenticeUtil.CheckResult.eNotDrawingDocument:
                            {
                                string sMsg = WizardResources.GetString("IDS_CHECK_RESULT_NOT_DRAWING");
                                FLDlg.Add(ref FullFilename, ref sMsg);
                            }
                            break;
                        case ApprenticeUtil.CheckResult.eNotModifiable:
                            {
                                string sMsg = WizardResources.GetString("IDS_CHECK_RESULT_NOT_MODIFIABLE");
                                FLDlg.Add(ref FullFilename, ref sMsg);
                            }
                            break;
                        case ApprenticeUtil.CheckResult.eUnsupportedVersion:
                            {
                                string sMsg = WizardResources.GetString("IDS_CHECK_RESULT_UNSUPPORTED_VERSION");
                                FLDlg.Add(ref FullFilename, ref sMsg);
                            }
                            break;
                        case ApprenticeUtil.CheckResult.eNotInventorDWG:
                            {
                                string sMsg = WizardResources.GetString("IDS_CHECK_RESULT_NOT_INVDWG");
                                FLDlg.Add(ref FullFilename, ref sMsg);
                            }
                            break;
                    }
                }
            }

            if (FLDlg.ListViewSkippedFiles.Items.Count > 0)
            {
                FLDlg.ShowDialog(this);
            }

            // Sorting and column sizing happen only when something was added. They use the last
            // sort column and order kept in fields.
            if (NumDrwAdded > 0)
            {
                SortListViewTargets(lastColumnSorted, lastColumnSortedOrder);
                ListView.ColumnHeaderCollection Columns = ListViewTargets.Columns;
                AutosizeColumns(ref Columns);
            }


            ListViewTargets.EndUpdate(); // *************** end
            ClearStatusText();
            UpdateControls();
            this.NextButton.Focus();
            SetCursor(false);

        }

        //**********************************************************
        private void ListViewTargets_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes every selected row from both ListViewTargets and Table, so a removed
            // path can be added again later.
            if (e.KeyCode == Keys.Delete)
            {
                SetCursor(true);
                ListViewTargets.BeginUpdate();

                System.Windows.Forms.ListViewItem Item;
                string Filename;
                System.Windows.Forms.ListViewItem FoundItem;

                foreach(ListViewItem SelectedItem in ListViewTargets.SelectedItems)
                {
                    Item = SelectedItem;
                    Filename = Convert.ToString(Item.Tag);
                    FoundItem = (System.Windows.Forms.ListViewItem)Table[Filename];
                    Table.Remove(Filename);
                    ListViewTargets.Items.Remove(Item);
                }
                ListViewTargets.EndUpdate();
                SetCursor(false);
                UpdateControls();
            }
        }

        //***************************************************************
        private void CopyBorder(ref BorderDefinition Def, ref Inventor._DrawingDocument TargetDrawing, string FullFilename, bool DoReplace, ref bool skip, PropertySet CustomPropSet, ref Hashtable CustomDrwPropsTable)
        {
            // The resource and target are logged before the skip test, so every selected resource
            // gets a log line even when it is not copied.
            log.WriteResources(Def.Name, FullFilename);

            // Once skip is set for a target, each later resource is logged as skipped and left
            // untouched, and the progress bar is not stepped.
            if (skip)
            {
                log.WriteResultSkipped();
                return;
            }

            {
                string sMsg = WizardResources.GetString("IDS_STATUS_COPYING_BORDER");
                SetStatusText(ref sMsg);
            }

            // CustomDrwPropsTable is shared by reference across all copies in the run. A null
            // return is the only failure signal here.
            BorderDefinition NewDef = InvUtil.CopyBorderTo(Def, ref TargetDrawing, DoReplace, CustomPropSet, ref CustomDrwPropsTable);
            ProgressBar1.PerformStep();

            if (NewDef == null)
            {
                log.WriteResultOkOrFailed(false);
                // Setting skip here stops the rest of this target's copies and, later, its save.
                skip = true;
            }
            else
            {
                log.WriteResultOkOrFailed(true);
            }
            ProcessEvents();
        }

        //***************************************************************
        private void CopyTitleBlock(ref TitleBlockDefinition Def, ref Inventor._DrawingDocument TargetDrawing, string FullFilename, bool DoReplace, ref bool skip, PropertySet CustomPropSet, ref Hashtable CustomDrwPropsTable)
        {
            // Follows the same log, skip, copy and step sequence as CopyBorder, here for title
            // blocks.
            log.WriteResources(Def.Name, FullFilename);

            if (skip)
            {
                log.WriteResultSkipped();
                return;
            }

            {
                string sMsg = WizardResources.GetString("IDS_STATUS_COPYING_TITLE_BLOCK");
                SetStatusText(ref sMsg);
            }

            TitleBlockDefinition NewDef = InvUtil.CopyTitleBlockTo(Def, ref TargetDrawing, DoReplace, CustomPropSet, ref CustomDrwPropsTable);
            ProgressBar1.PerformStep();

            if (NewDef == null)
            {
                log.WriteResultOkOrFailed(false);
                // A failed title block blocks all later copies and the save for this target.
                skip = true;
            }
            else
            {
                log.WriteResultOkOrFailed(true);
            }
            ProcessEvents();
        }

        //***************************************************************
        private void CopyUDS(ref SketchedSymbolDefinition Def, ref Inventor._DrawingDocument TargetDrawing, string FullFilename, bool DoReplace, ref bool skip, PropertySet CustomPropSet, ref Hashtable CustomDrwPropsTable)
        {
            // Follows the same sequence as CopyBorder, here for sketched symbols through
            // CopySketchedSymbolTo.
            log.WriteResources(Def.Name, FullFilename);

            if (skip)
            {
                log.WriteResultSkipped();
                return;
            }

            {
                string sMsg = WizardResources.GetString("IDS_STATUS_COPYING_SKETCHED_SYMBOL");
                SetStatusText(ref sMsg);
            }

            SketchedSymbolDefinition NewDef = InvUtil.CopySketchedSymbolTo(Def, ref TargetDrawing, DoReplace, CustomPropSet, ref CustomDrwPropsTable);
            ProgressBar1.PerformStep();

            if (NewDef == null)
            {
                log.WriteResultOkOrFailed(false);
                // A failed sketched symbol blocks the save for this target.
                skip = true;
            }
            else
            {
                log.WriteResultOkOrFailed(true);
            }
            ProcessEvents();
        }
        //***************************************************************
        private bool SaveAndClose(Inventor._DrawingDocument TargetDrawing, string TargetFullFileName, ref bool skip)
        {
            // TargetDrawing is taken by value, so the ref calls below can change only this local
            // copy and not the caller's variable.
            bool SaveAndClose;

            // A skipped target is closed without being saved, so none of its partial copies reach
            // the file. The null check covers a target that failed to open.
            if (skip)
            {
                log.WriteSaveAndCloseSkipped(TargetFullFileName);
                if (TargetDrawing != null)
                {
                    InvUtil.CloseDrawing(ref TargetDrawing);
                }
                SaveAndClose = false;
            }
            else
            {
                {
                    string sMsg = WizardResources.GetString("IDS_STATUS_SAVING_DRAWING");
                    SetStatusText(ref sMsg);
                }
                if (InvUtil.SaveAndCloseDrawing(ref TargetDrawing) == false)
                {
                    log.WriteSaveAndCloseFailed(TargetFullFileName);
                    // A failed save sets skip, so the caller counts the file as skipped.
                    skip = true;
                    SaveAndClose = false;
                }
                else
                {
                    SaveAndClose = true;
                }
            }
            return SaveAndClose;
        }

        //***************************************************************
        private void ProcessEvents()
        {
            // Pumps pending window messages during the long loop, which lets the Pause and Exit
            // buttons, labels and progress bar respond. The handlers can therefore change
            // ProcessStatus while a copy run is in progress.
            System.Windows.Forms.Application.DoEvents();
        }

        //**********************************************************
        private void UpdateNumResSkipped(ref int Num, bool skipped)
        {
            // The count rises for each resource checked while skip is set, not once per file. For
            // example, if the second of four resources fails, the second, third and fourth are all
            // counted, giving 3.
            if (skipped)
            {
                ++Num;
            }
        }

        //**********************************************************
        private void PauseTest(ref bool Skip, ref bool DoExit)
        {

            // The progress dialog is updated on every call, before any pause or exit handling.
            if (bDisabledPauseDlg == false)
            {
                // Update the thread dialog
                TDlg.UpdateThreadProcess(NumResourcesProcessed, NumSelectedResources, false, false, this);
            }

            // An exit already requested makes the rest of this target skip without waiting.
            if (DoExit)
            {
                Skip = true;
                return;
            }

            else if (Skip == false)
            {

                // we are paused because the user clicked the "Pause" button
                if (ProcessStatus == ProcessStatusEnum.sPausing)
                {
                    {
                        string sMsg = WizardResources.GetString("IDS_STATUS_PAUSED");
                        SetStatusText(ref sMsg);
                    }

                    LabelStatus.Text = WizardResources.GetString("IDS_LABEL_STATUS_PAUSED");
                    ProcessStatus = ProcessStatusEnum.sPaused;
                }
                UpdateControls();

                // wait while the process is paused
                do
                {
                    ProcessEvents();
                    if (ProcessStatus == ProcessStatusEnum.sExiting)
                    {
                        DoExit = true;
                        Skip = true;
                        return;
                    }
                } while (ProcessPaused == true); // allow processing of the messages while waiting

                // After the wait ends, the state is always set back to sProcessing.
                ProcessStatus = ProcessStatusEnum.sProcessing;
                LabelStatus.Text = WizardResources.GetString("IDS_LABEL_STATUS_PROCESSING");
                UpdateControls();
            }
        }

        //**********************************************************
        private void StartPauseableThread()
        {
            // The dialog is built only when bDisabledPauseDlg is false, and PauseTest and
            // CopyResources check the same flag before using TDlg.
            if (bDisabledPauseDlg == false)
            {
                TDlg = new ThreadDlg();
                if (GlobFontUpdated)
                {
                    TDlg.SetFont(this.Font);
                }
                TDlg.UpdateThreadProcess(NumResourcesProcessed, NumSelectedResources, true, false, this);
            }
        }

        //**********************************************************
        public void CopyResources()
        {
            SetCursor(true);
            // The exit button reads Done during the run and is renamed again in the finally block.
            ExitButton.Text = WizardResources.GetString("IDS_DONE_BUTTON");
            ProcessEvents();

            {
                System.Windows.Forms.TextBox TempText = TextBoxProgress;
                // The log writes into TextBoxProgress through a reference, and the variable is
                // copied back afterwards. A log that fails only shows its file name in a message
                // box, and the run continues.
                log = new DRTransferWizardLogFile(ref TempText);
                TextBoxProgress = TempText;

                if (log.LogOk() == false)
                {
                    _ = Interaction.MsgBox(log.GetLogFilename(), MsgBoxStyle.ApplicationModal, null);
                }
            }

            log.WriteHeader();
            {
                string TempString = InvSrcDrw.FullFileName;
                log.WriteInput(ref TempString, StrBorders, StrTitleBlocks, StrSketchedSymbols, ReplaceExisting);
            }

            // init the progress bar
            ProgressBar1.Minimum = 0;

            // The progress maximum is one step per selected resource per target; for example, 3
            // resources and 4 targets give 12. Skipped copies do not step the bar, so it can stop
            // short of the maximum.
            NumSelectedResources = NumSelectedBorders + NumSelectedTitleBlocks + NumSelectedSketchedSymbols;
            ProgressBar1.Maximum = NumSelectedResources * NumTargets();
            ProgressBar1.Value = 0;
            ProcessEvents();

            // update the file processed and files skipped counters
            int NumFilesProcessed = 0;
            LabelFileProcessed.Text = NumFilesProcessed.ToString();
            int NumFilesSkipped = 0;
            LabelFilesSkipped.Text = NumFilesSkipped.ToString();

            // begin processing

            {
                string sMsg = WizardResources.GetString("IDS_STATUS_PROCESSING");
                SetStatusText(ref sMsg);
            }

            StartPauseableThread();

            try
            {
                // The source's custom property set is read once. CustomDrwProperties is created
                // once per run, so its entries build up across all targets.
                PropertySet CustomDrwPropSet = InvUtil.GetCustomPropertySet(InvSrcDrw);
                CustomDrwProperties = new Hashtable();

                // iterate through all the target drawings
                foreach (object iChecked in ListViewTargets.CheckedItems)
                {

                    System.Windows.Forms.ListViewItem TargetItem;
                    TargetItem = (System.Windows.Forms.ListViewItem)iChecked;

                    // The processed count and both flags start fresh for each target, so a failure
                    // in one target never blocks the next.
                    NumResourcesProcessed = 0; // new target
                    bool skip = false;
                    bool DoExit = false;

                    // Check if we need to "Pause" or "Exit"
                    PauseTest(ref skip, ref DoExit);

                    string FullFilename = Convert.ToString(TargetItem.Tag);
                    LabelCurrentFile.Text = FullFilename;

                    // Open the drawing here.
                    {
                        string sMsg = WizardResources.GetString("IDS_STATUS_OPENING_DRAWING");
                        SetStatusText(ref sMsg);
                    }
                    // If the target fails to open, skip is set, so every copy and the save below
                    // only log a skipped result and never use the null drawing.
                    _DrawingDocument DstDrawing = InvUtil.OpenDrawing(FullFilename);

                    if (DstDrawing == null)
                    {
                        log.WriteOpenFailed(FullFilename);
                        skip = true;
                    }

                    // copy the border(s)
                    TreeNode MasterRootNode = TreeViewDrwRes.Nodes[0];
                    TreeNode BordersClassNode = MasterRootNode.Nodes[0];
                    TreeNode TitleBlocksClassNode = MasterRootNode.Nodes[1];
                    TreeNode SketchedSymbolsClassNode = MasterRootNode.Nodes[2];

                    foreach (TreeNode BorderNode in BordersClassNode.Nodes)
                    {
                        if (BorderNode.Checked)
                        {
                            // The count rises before PauseTest, so the progress dialog counts the
                            // resource about to be copied.
                            ++NumResourcesProcessed;
                            PauseTest(ref skip, ref DoExit);
                            BorderDefinition BorderTag = (BorderDefinition)BorderNode.Tag;
                            CopyBorder(ref BorderTag, ref DstDrawing, FullFilename, ReplaceExisting, ref skip, CustomDrwPropSet, ref CustomDrwProperties);
                            UpdateNumResSkipped(ref NumResSkipped, skip);
                        }
                    }

                    // copy the title blocks(s)
                    foreach (TreeNode TitleBlockNode in TitleBlocksClassNode.Nodes)
                    {
                        if (TitleBlockNode.Checked)
                        {
                            ++NumResourcesProcessed;
                            PauseTest(ref skip, ref DoExit);
                            TitleBlockDefinition TitleBlockTag = (TitleBlockDefinition)TitleBlockNode.Tag;
                            CopyTitleBlock(ref TitleBlockTag, ref DstDrawing, FullFilename, ReplaceExisting, ref skip, CustomDrwPropSet, ref CustomDrwProperties);
                            UpdateNumResSkipped(ref NumResSkipped, skip);
                        }
                    }

                    // copy the UDS(s)
                    foreach (TreeNode SketchedSymbolNode in SketchedSymbolsClassNode.Nodes)
                    {
                        if (SketchedSymbolNode.Checked)
                        {
                            ++NumResourcesProcessed;
                            PauseTest(ref skip, ref DoExit);
                            SketchedSymbolDefinition SketchedSymbolTag = (SketchedSymbolDefinition)SketchedSymbolNode.Tag;
                            CopyUDS(ref SketchedSymbolTag, ref DstDrawing, FullFilename, ReplaceExisting, ref skip, CustomDrwPropSet, ref CustomDrwProperties);
                            UpdateNumResSkipped(ref NumResSkipped, skip);
                        }
                    }

                    //
                    // ***** Copies the custom drawing properties from the
                    // ***** source to the rest of the target drawings.
                    // ***** May display dialog console messages
                    //

                    foreach (Inventor.Property Prop in CustomDrwPropSet)
                    {
                        if (Prop != null)
                        {
                            if (CustomDrwProperties.ContainsKey(Prop.Name) == false)
                            {
                                CustomDrwProperties.Add(Prop.Name, Prop);
                            }
                        }
                    }

                    InvUtil.AddCustomDrwPropertiesToDrawing(ref CustomDrwProperties, ref DstDrawing);

                    // save and close the drawing
                    SaveAndClose(DstDrawing, FullFilename, ref skip);

                    // update file counts for the progress dialog
                    ++NumFilesProcessed;
                    LabelFileProcessed.Text = NumFilesProcessed.ToString();
                    if (skip)
                    {
                        ++NumFilesSkipped;
                        LabelFilesSkipped.Text = NumFilesSkipped.ToString();
                    }
                    log.WriteCrLf();

                    // An Exit request takes effect only after the current target is finished, and
                    // the return still runs the finally block.
                    if (ProcessStatus == ProcessStatusEnum.sExiting)
                    {
                        ClearStatusText();
                        return;
                    }
                }
            }

            finally
            {
                // No catch is present, so this cleanup runs on normal completion, on Exit and on
                // an exception, and any exception is passed on after it.
                ProcessStatus = ProcessStatusEnum.sFinished;

                if (bDisabledPauseDlg == false)
                {
                    TDlg.UpdateThreadProcess(NumResourcesProcessed, NumSelectedResources, false, true, this);
                    ProcessEvents();
                }


                // indicate on Page 5

                if (NumResSkipped == 0)
                {
                    LabelProcessCompleted.Text = WizardResources.GetString("IDS_LOG_PROCESS_COMPLETED_SUCCESSFULLY");
                }
                else
                {
                    LabelProcessCompleted.Text = WizardResources.GetString("IDS_LOG_PROCESS_COMPLETED_WITH_SKIPPED_FILES");
                }

                ClearStatusText();

                log.WriteFooter();
                log.Close();

                // The Apprentice and source sessions are closed here, so a new source must be
                // opened before another run.
                InvAppr.Close();
                InvUtil.CloseDrawing(ref InvSrcDrw);

                NextButton.Text = WizardResources.GetString("IDS_NEXT_BUTTON");
                ExitButton.Text = WizardResources.GetString("IDS_EXIT_BUTTON");

                {
                    bool ActiveState = true;
                    ActivatePage(TabPageEnum.CompletePage, ActiveState);
                }
                // The finished log is copied to the completion page, then the caret is placed past
                // the end so ScrollToCaret shows the last lines.
                TextBoxComplete.Lines = TextBoxProgress.Lines;
                TextBoxComplete.SelectionStart = 10000000; // 10 MB
                TextBoxComplete.SelectionLength = 0;
                TextBoxComplete.ScrollToCaret();

                SetCursor(false);
            }
        }

        //*********************************
        private void RadioButtonYes_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio handlers write ReplaceExisting: Yes checked gives true and No checked
            // gives false. Each handler fires on both check and uncheck, so the value agrees with
            // whichever button ends up checked.
            ReplaceExisting = RadioButtonYes.Checked;
            UpdateControls();
        }

        //*********************************
        private void RadioButtonNo_CheckedChanged(object sender, EventArgs e)
        {
            ReplaceExisting = !RadioButtonNo.Checked;
            UpdateControls();
        }

        //**********************************
        private void ListViewTargets_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        //**********************************
        private void ListViewTargets_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the change is applied, so CheckedItems still includes the
            // item being unchecked. A count of 1 together with an unchecking means no target would
            // remain, so Next is disabled; any other change enables it.
            if (ListViewTargets.CheckedItems.Count == 1 && e.CurrentValue == CheckState.Checked && e.NewValue == CheckState.Unchecked)
            {
                NextButton.Enabled = false;
            }
            else
            {
                NextButton.Enabled = true;
            }
        }
    }
}
