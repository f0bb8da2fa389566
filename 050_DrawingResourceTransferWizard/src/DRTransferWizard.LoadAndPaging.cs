/*
 * Runs the startup, localization and page navigation of a wizard form that works with an Inventor
 * apprentice session. Wizard_Load checks that the apprentice's major version matches the program's
 * own and waits until Inventor is no longer running. It then applies an optional registry font,
 * fills every caption from WizardResources and shows the intro page. The tab control holds one
 * page at a time: ActivatePage swaps it in, Back/Next map the current tab to its neighbour, and
 * UpdateControls sets the buttons for whichever tab is selected. The Summary-to-Progress step
 * starts CopyResources, and the ProcessPaused setter pauses or resumes that work.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;
using System.Diagnostics;
using Inventor;
using Microsoft.VisualBasic;
using VB = Microsoft.VisualBasic;

namespace Drawing_Resource_Transfer_Wizard
{
    public partial class DRTransferWizard : Form
    {
        /// <summary>
        /// Setting true records the pause, sets status sPausing, shows the pausing text and calls
        /// GlobalCursor(false). Setting false relabels the status, calls GlobalCursor(true) and
        /// starts a new pauseable worker through StartPauseableThread. NextButton_Click sets it to
        /// false only when the status is sPaused.
        /// </summary>
        public bool ProcessPaused
        {
            get { return ProcessPausedVal; }
            set
            {
                if (value)
                {
                    ProcessPausedVal = value;
                    // The status becomes sPausing, not sPaused, and UpdateControls enables Resume
                    // only for sPaused, so the button stays disabled at this point.
                    ProcessStatus = ProcessStatusEnum.sPausing;
                    string text = WizardResources.GetString("IDS_STATUS_PAUSING");
                    SetStatusText(ref text);
                    GlobalCursor(false);
                    UpdateControls();
                }
                else
                {
                    ProcessPausedVal = value;
                    LabelStatus.Text = WizardResources.GetString("IDS_LABEL_STATUS_PROCESSING");
                    GlobalCursor(true);
                    UpdateControls();
                    // The worker starts only after the buttons and label have been updated for the
                    // resumed state.
                    StartPauseableThread();
                }
            }
        }

        /// <summary>
        /// The form stays hidden while it is set up and is shown just before the intro page is
        /// activated. There are three early exits, each of which closes the form and returns: a
        /// failed apprentice start, a version mismatch, or the user cancelling while Inventor runs.
        /// </summary>
        private void Wizard_Load(object sender, EventArgs e)
        {
            Visible = false;
            // The designer font size is the baseline against which UpdateControlFont scales label
            // fonts, so it must be captured before any font is replaced.
            GlobDefautFontSize = Font.Size;
            ImagePreviewNotAvailable = PictureBoxPreview.Image;

            // get program version
            int nProgramVer = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductMajorPart;
            // For example, product major part 24 gives the year text "2020", which fills the title
            // template.
            string strProgramVersion = GetYearFromVersion(nProgramVer);
            Text = string.Format(WizardResources.GetString("IDS_WIZARD_TITLE"), strProgramVersion);

            IWin32Window owner = this;
            string strTitle = Text;
            // MessageDialogs receives the title by ref and may change it, so the form caption is
            // taken back from strTitle afterwards.
            MsgDialogs = new MessageDialogs(ref owner, ref strTitle);
            Text = strTitle;

            HelpFile = HelpFileName;

            // init Inventor
            if (!InvAppr.InitApprentice())
            {
                string strMessage = WizardResources.GetString("IDS_INVENTOR_INITIALIZATION_FAILED");
                MsgDialogs.ErrorDlg(ref strMessage);
                Close();
                return;
            }
            // The match must be exact. A program built as major 24 with an apprentice reporting 23
            // shows the version error and closes.
            if (InvAppr.GetAppreticeVersionMajor() != nProgramVer)
            {
                string strMessage = string.Format(WizardResources.GetString("IDS_INCORRECT_INVENTOR_VERSION"), strProgramVersion);
                MsgDialogs.ErrorDlg(ref strMessage);
                Close();
                return;
            }

            // Registry access is keyed on the apprentice's major and minor version. It supplies
            // the pause-dialog setting, the wait times and the font.
            RegUtil = new RegistryUtil(InvAppr.GetAppreticeVersionMajor(), InvAppr.GetAppreticeVersionMinor());
            bDisabledPauseDlg = RegUtil.ReadDisabledPauseDialog();

            InvUtil = new InventorUtil(RegUtil.ReadInitialWaitTime(), RegUtil.ReadMaxWaitTime());
            bool bInvLaunch = true;
            // The loop ends only when Inventor is not running. Retry checks again and Cancel
            // closes the wizard.
            while (bInvLaunch)
            {
                bInvLaunch = InvUtil.IsInventorRunning();
                if (!bInvLaunch)
                {
                    break;
                }

                string strMessage = WizardResources.GetString("IDS_EXIT_INVENTOR_TEXT");
                if (MsgDialogs.RetryCancelDlg(ref strMessage) == DialogResult.Cancel)
                {
                    Close();
                    return;
                }
            }

            string FontName = string.Empty; int FontSize = 0;
            // The font is changed only when the registry read reports success.
            if (RegUtil.ReadInventorFont(ref FontName, ref FontSize))
            {
                Font formFont = Font;
                // On failure SetFontByNameAndSize puts the old font back, so assigning formFont to
                // Font is harmless either way.
                bool bFontSet = SetFontByNameAndSize(ref formFont, FontName, FontSize);
                Font = formFont;
                if (bFontSet)
                {
                    // Each label goes through a local variable because properties cannot be passed
                    // by ref. UpdateControlFont rescales the label's size relative to the new form
                    // font.
                    GlobFontUpdated = true;
                    Font labelFont = LabelWizardTitle.Font;
                    UpdateControlFont(ref labelFont, Font);
                    LabelWizardTitle.Font = labelFont;
                    labelFont = LabelWelcomeSubtitle.Font;
                    UpdateControlFont(ref labelFont, Font);
                    LabelWelcomeSubtitle.Font = labelFont;
                    labelFont = LabelWelcomeText.Font;
                    UpdateControlFont(ref labelFont, Font);
                    LabelWelcomeText.Font = labelFont;
                    labelFont = LabelPressNext.Font;
                    UpdateControlFont(ref labelFont, Font);
                    LabelPressNext.Font = labelFont;
                    labelFont = LabelProcessCompleteSubtitle.Font;
                    UpdateControlFont(ref labelFont, Font);
                    LabelProcessCompleteSubtitle.Font = labelFont;
                    labelFont = LabelStartSubtitle.Font;
                    UpdateControlFont(ref labelFont, Font);
                    LabelStartSubtitle.Font = labelFont;
                    labelFont = LabelStartComment.Font;
                    UpdateControlFont(ref labelFont, Font);
                    LabelStartComment.Font = labelFont;
                }
            }
            // SetCursor(true) here is paired with SetCursor(false) at the end of the load.
            SetCursor(true);

            // The welcome image is shared by the options, complete and summary pages. All four
            // boxes then get the same position and size.
            PictureBoxOptions.Image = PictureBoxWelcome.Image;
            PictureBoxComplete.Image = PictureBoxWelcome.Image;
            PictureBoxSummary.Image = PictureBoxWelcome.Image;
            UniformPictureBox(PictureBoxWelcome);
            UniformPictureBox(PictureBoxOptions);
            UniformPictureBox(PictureBoxComplete);
            UniformPictureBox(PictureBoxSummary);

            ToolTip1.SetToolTip(ButtonSource, WizardResources.GetString("IDS_TOOLTIP_OPEN_SOURCE_DRAWING"));
            ToolTip1.SetToolTip(ButtonAddFiles, WizardResources.GetString("IDS_TOOLTIP_ADD_DRAWINGS"));

            BackButton.Text = WizardResources.GetString("IDS_BACK_BUTTON");
            NextButton.Text = WizardResources.GetString("IDS_NEXT_BUTTON");
            ExitButton.Text = WizardResources.GetString("IDS_EXIT_BUTTON");

            LabelWelcomeSubtitle.Text = WizardResources.GetString("IDS_LABEL_WELCOME_SUBTITLE");
            LabelWelcomeText.Text = WizardResources.GetString("IDS_LABEL_WELCOME_TEXT");
            LabelPressNext.Text = WizardResources.GetString("IDS_LABEL_PRESS_NEXT");

            LabelSourceDrawing.Text = WizardResources.GetString("IDS_LABEL_SOURCE_DRAWING");
            LabelPreview.Text = WizardResources.GetString("IDS_LABEL_PREVIEW");
            LabelSourceResource.Text = WizardResources.GetString("IDS_LABEL_SOURCERESOURCE");

            TViewUtil = new TreeViewUtil(TreeViewDrwRes, ImageListTreeStates, this);

            ColumnHeader colHead1 = new ColumnHeader();
            colHead1.Text = WizardResources.GetString("IDS_WIZARDDLG_HEADER_FILE");
            ListViewTargets.Columns.Add(colHead1);

            ColumnHeader colHead2 = new ColumnHeader();
            colHead2.Text = WizardResources.GetString("IDS_WIZARDDLG_HEADER_PATH");
            ListViewTargets.Columns.Add(colHead2);

            // Builds the sort-arrow images and marks the header of lastColumnSorted with its
            // order.
            LViewUtil.CreateHeaderSortImageList(ListViewTargets);
            LViewUtil.UpdateHeader(ListViewTargets, lastColumnSorted, lastColumnSortedOrder);

            // The file column takes a third of the list width and the path column takes the rest
            // less 4. For example, a width of 400 gives 133 and 263.
            colHead1.Width = (int)System.Math.Round(ListViewTargets.Width / 3d);
            colHead2.Width = ListViewTargets.Width - colHead1.Width - 4;

            LabelOptionsComment.Text = WizardResources.GetString("IDS_LABEL_OPTIONS_COMMENT");
            LabelOptionsNote.Text = WizardResources.GetString("IDS_LABEL_OPTIONS_NOTE");
            RadioButtonYes.Text = WizardResources.GetString("IDS_CHECKBOX_YES");
            RadioButtonNo.Text = WizardResources.GetString("IDS_CHECKBOX_NO");

            LabelStartSubtitle.Text = WizardResources.GetString("IDS_LABEL_STARTSUBTITLE");
            LabelStartComment.Text = WizardResources.GetString("IDS_LABEL_START_COMMENT");
            LabelNumBorders.Text = WizardResources.GetString("IDS_LABEL_NUM_BORDERS");
            LabelNumTBlocks.Text = WizardResources.GetString("IDS_LABEL_NUM_TITLEBLOCKS");
            LabelNumSSymbols.Text = WizardResources.GetString("IDS_LABEL_NUM_SKETCHEDSYMBOLS");
            LabelNumTargetDrawings.Text = WizardResources.GetString("IDS_LABEL_NUM_TARGET_DRAWINGS");
            LabelReplaceExistingResource.Text = WizardResources.GetString("IDS_LABEL_REPLACE_EXISTING_RESOURCE");

            LabelProgressOverall.Text = WizardResources.GetString("IDS_LABEL_PROGRESS_OVERALL");
            LabelProgressStatus.Text = WizardResources.GetString("IDS_LABEL_PROGRESS_STATUS");
            LabelFileProcessedText.Text = WizardResources.GetString("IDS_LABEL_FILE_PROCESSED_TEXT");
            LabelFileSkippedText.Text = WizardResources.GetString("IDS_LABEL_FILE_SKIPPED_TEXT");
            LabelStatus.Text = WizardResources.GetString("IDS_LABEL_STATUS_PROCESSING");
            LabelCurrentFileText.Text = WizardResources.GetString("IDS_LABEL_CURRENT_FILE");
            LabelLog.Text = WizardResources.GetString("IDS_LABEL_LOG");

            LabelProcessCompleteSubtitle.Text = WizardResources.GetString("IDS_LABEL_PROCESS_COMPLETE_SUB");
            LabelFinalResults.Text = WizardResources.GetString("IDS_LABEL_FINAL_RESULTS");

            OpenSourceFileDialog.Title = WizardResources.GetString("IDS_OPENSOURCEFILEDLG_TITLE");
            OpenSourceFileDialog.Filter = WizardResources.GetString("IDS_OPENSOURCEFILEDLG_FITLER");
            OpenTargetFilesDialog.Title = WizardResources.GetString("IDS_OPENTARGETFILESDLG_TITLE");
            // The target dialog reuses the source dialog's filter resource key.
            OpenTargetFilesDialog.Filter = WizardResources.GetString("IDS_OPENSOURCEFILEDLG_FITLER");

            // Tab headers shrink to one pixel, so the user can move between pages only with Back
            // and Next.
            TabControlWizard.ItemSize = new Size(0, 1);

            Visible = true;

            // forward = true, so the intro branch does not force focus; it is set on the next
            // lines.
            ActivatePage(TabPageEnum.IntroPage, true);
            UpdateControls();
            ClearStatusText();
            ActiveControl = NextButton;
            SetCursor(false);
        }

        /// <summary>
        /// Loads a resource string and formats it with up to three arguments.
        /// </summary>
        public static string SafeLoadString(ref ResourceManager mgr, ref string strName, [Optional, DefaultParameterValue("")] ref string item0, [Optional, DefaultParameterValue("")] ref string item1, [Optional, DefaultParameterValue("")] ref string item2)
        {
            // Any null argument yields an empty string. A missing key or a lookup exception gives
            // an empty template, and formatting an empty template also yields an empty string.
            // Optional items default to "", so a template that uses only {0} ignores the rest.
            string result;
            if (mgr == null || strName == null || item0 == null || item1 == null || item2 == null)
            {
                result = string.Empty;
            }
            else
            {
                string template;
                try
                {
                    template = mgr.GetString(strName);
                }
                catch (Exception)
                {
                    template = string.Empty;
                }
                // ResourceManager.GetString returns null for an unknown name, and string.Format
                // would throw on a null format.
                if (template == null) template = string.Empty;

                result = string.Format(template, item0, item1, item2);
            }
            return result;
        }

        /// <summary>
        /// Help file name depends on the program version.
        /// </summary>
        public string HelpFileName
        {
            // Formats IDS_HELP_FILE with the program's product major part as {0}, "0" as {1} and
            // "" as {2}. Any exception gives an empty name.
            get
            {
                string helpFileName = string.Empty;
                try
                {
                    int nProgramVer = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductMajorPart;
                    // The minor part passed to the template is always 0, whatever the actual
                    // version is.
                    int appMinorVer = 0;
                    string strName = "IDS_HELP_FILE";
                    string strMajor = nProgramVer.ToString();
                    string strMinor = appMinorVer.ToString();
                    string strEmpty = "";
                    helpFileName = SafeLoadString(ref WizardResources, ref strName, ref strMajor, ref strMinor, ref strEmpty);
                }
                catch (Exception)
                {
                    helpFileName = string.Empty;
                }
                return helpFileName;
            }
        }

        /// <summary>
        /// Majors from 12 upward map to the year 2008 + (major − 12): 12 gives "2008" and 25 gives
        /// "2021". Lower majors come back as the plain number, so 11 gives "11".
        /// </summary>
        private string GetYearFromVersion(int nProductVersion)
        {
            string result;
            if (nProductVersion >= 12)
            {
                result = (nProductVersion - 12 + 2008).ToString();
            }
            else
            {
                result = nProductVersion.ToString();
            }
            return result;
        }

        /// <summary>
        /// Returns true after replacing FontObj. If the Font constructor throws, for example
        /// because the size read from the registry is 0 and System.Drawing.Font rejects it, FontObj
        /// keeps its original value and the method returns false.
        /// </summary>
        private bool SetFontByNameAndSize(ref Font FontObj, string NewFontName, int NewFontSize)
        {
            bool result;
            Font fontBefore = FontObj;
            try
            {
                FontObj = new Font(NewFontName, NewFontSize);
                result = true;
                return result;
            }
            catch (Exception)
            {
                FontObj = fontBefore;
            }
            result = false;
            return result;
        }

        /// <summary>
        /// A control whose size equals the original form size simply takes the new form size. Any
        /// other size keeps its ratio: with a default of 8.25, a label of 12 and a new form font of
        /// 9, the label becomes 12 / 8.25 × 9 ≈ 13.09. The family comes from the form font and the
        /// style (bold, etc.) from the control. On an exception the old font is kept and the method
        /// returns false.
        /// </summary>
        private bool UpdateControlFont(ref Font UpdateObj, Font UpdateByObj)
        {
            bool result;
            Font font5 = UpdateObj;
            try
            {
                float num;
                if (font5.Size == GlobDefautFontSize)
                {
                    num = UpdateByObj.Size;
                }
                else
                {
                    float num2 = font5.Size / GlobDefautFontSize;
                    num = UpdateByObj.Size * num2;
                }
                UpdateObj = new Font(UpdateByObj.Name, num, font5.Style);
                result = true;
                return result;
            }
            catch (Exception)
            {
                UpdateObj = font5;
            }
            result = false;
            return result;
        }

        /// <summary>
        /// Gives every side picture the same fixed geometry: 135×320 at (2, 24).
        /// </summary>
        private void UniformPictureBox(PictureBox PicBox)
        {
            PicBox.Size = new Size(135, 320);
            PicBox.Left = 2;
            PicBox.Top = 24;
        }

        private void Wizard_FormClosed(object sender, EventArgs e)
        {
            // & binds tighter than &&, so this reads as (not complete AND drawing open) AND
            // Inventor active. The source drawing is left alone while the Complete page is shown.
            if (TabControlWizard.SelectedTab != TabPageComplete & InvSrcDrw != null && InvUtil.IsAppActive())
            {
                InvUtil.CloseDrawing(ref InvSrcDrw);
            }
        }

        /// <summary>
        /// Focus is requested only when CanFocus is true, for example when the control is visible
        /// and enabled.
        /// </summary>
        public void ControlSetFocus(Control control)
        {
            if (control.CanFocus)
            {
                control.Focus();
            }
        }

        private void ActivatePage(TabPageEnum idx, bool forward)
        {
            // Clearing before adding leaves exactly one page, so SelectedTab is always the page
            // just activated. Back/Next and UpdateControls depend on that.
            TabControlWizard.TabPages.Clear();
            switch (idx)
            {
                case TabPageEnum.IntroPage:
                    TabControlWizard.TabPages.Add(TabPageWelcome);
                    LabelWizardTitle.Text = string.Empty;
                    // Arriving by Back (forward false) re-enables Next and focuses it, because the
                    // earlier page's inputs already passed.
                    if (!forward)
                    {
                        NextButton.Enabled = true;
                        ControlSetFocus(NextButton);
                    }
                    break;
                case TabPageEnum.SourceSelectionPage:
                    TabControlWizard.TabPages.Add(TabPageSource);
                    // The page is painted before PerformClick below may open the source file
                    // dialog.
                    TabControlWizard.Refresh();
                    LabelWizardTitle.Text = WizardResources.GetString("IDS_WIZARD_TITLE_SELECT_SOURCE_DRAWING_AND_RESOURCES");
                    if (!forward)
                    {
                        NextButton.Enabled = true;
                        ControlSetFocus(NextButton);
                    }
                    // With no source drawing open yet, the wizard opens the source picker at once.
                    // UpdateControls runs first so the page's controls reflect the empty state.
                    if (InvSrcDrw == null)
                    {
                        UpdateControls();
                        ButtonSource.PerformClick();
                    }
                    break;
                case TabPageEnum.TargetSelectionPage:
                    TabControlWizard.TabPages.Add(TabPageTarget);
                    LabelWizardTitle.Text = WizardResources.GetString("IDS_WIZARD_TITLE_SELECT_TARGET_DRAWINGS");
                    if (forward)
                    {
                        ControlSetFocus(ButtonAddFiles);
                    }
                    else
                    {
                        NextButton.Enabled = true;
                        ControlSetFocus(NextButton);
                    }
                    // With no targets listed, the add-files dialog opens automatically. A list
                    // that has items but none checked does not trigger it.
                    if (ListViewTargets.Items.Count == 0)
                    {
                        UpdateControls();
                        ButtonAddFiles.PerformClick();
                    }
                    break;
                case TabPageEnum.OptionPage:
                    TabControlWizard.TabPages.Add(TabPageOptions);
                    LabelWizardTitle.Text = WizardResources.GetString("IDS_WIZARD_TITLE_SELECT_OPTION");
                    break;
                case TabPageEnum.SummaryPage:
                    TabControlWizard.TabPages.Add(TabPageSummary);
                    LabelWizardTitle.Text = string.Empty;
                    break;
                case TabPageEnum.ProgressPage:
                    TabControlWizard.TabPages.Add(TabPageProgress);
                    LabelWizardTitle.Text = string.Empty;
                    break;
                case TabPageEnum.CompletePage:
                    TabControlWizard.TabPages.Add(TabPageComplete);
                    LabelWizardTitle.Text = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// The Welcome, Progress and Complete pages have no Back branch; UpdateControls disables
        /// Back on all three anyway.
        /// </summary>
        private void BackButton_Click(object sender, EventArgs e)
        {
            if (TabControlWizard.SelectedTab == TabPageSource)
            {
                ActivatePage(TabPageEnum.IntroPage, false);
            }
            else if (TabControlWizard.SelectedTab == TabPageTarget)
            {
                ActivatePage(TabPageEnum.SourceSelectionPage, false);
            }
            else if (TabControlWizard.SelectedTab == TabPageOptions)
            {
                ActivatePage(TabPageEnum.TargetSelectionPage, false);
            }
            else if (TabControlWizard.SelectedTab == TabPageSummary)
            {
                ActivatePage(TabPageEnum.OptionPage, false);
            }
            UpdateControls();
        }

        /// <summary>
        /// Each branch moves one page ahead, except the Summary and Progress branches, which act on
        /// the copy process.
        /// </summary>
        private void NextButton_Click(object sender, EventArgs e)
        {
            if (TabControlWizard.SelectedTab == TabPageWelcome)
            {
                ActivatePage(TabPageEnum.SourceSelectionPage, true);
            }
            else if (TabControlWizard.SelectedTab == TabPageSource)
            {
                ActivatePage(TabPageEnum.TargetSelectionPage, true);
            }
            else if (TabControlWizard.SelectedTab == TabPageTarget)
            {
                ActivatePage(TabPageEnum.OptionPage, true);
            }
            else if (TabControlWizard.SelectedTab == TabPageOptions)
            {
                ActivatePage(TabPageEnum.SummaryPage, true);
            }
            else if (TabControlWizard.SelectedTab == TabPageSummary)
            {
                // The progress page is activated and the status set to sProcessing before
                // CopyResources runs. UpdateControls therefore disables Next (Resume) for the
                // copy.
                ActivatePage(TabPageEnum.ProgressPage, true);
                ProcessStatus = ProcessStatusEnum.sProcessing;
                UpdateControls();
                CopyResources();
            }
            else if (TabControlWizard.SelectedTab == TabPageProgress)
            {
                // On the progress page Next is the Resume button and acts only when the process
                // has actually reached sPaused.
                if (ProcessStatus == ProcessStatusEnum.sPaused)
                {
                    ProcessPaused = false;
                    UpdateControls();
                }
            }
            UpdateControls();
        }

        /// <summary>
        /// Sets button state only for the tab that is currently selected. Pages not named here
        /// leave the buttons as they were.
        /// </summary>
        public void UpdateControls()
        {
            if (TabControlWizard.SelectedTab == TabPageWelcome)
            {
                BackButton.Enabled = false;
                NextButton.Enabled = true;
                ExitButton.Enabled = true;
            }
            else if (TabControlWizard.SelectedTab == TabPageSource)
            {
                // The resource tree can be used only once a source drawing is open.
                TreeViewDrwRes.Enabled = InvSrcDrw != null;
                BackButton.Enabled = true;
                NextButton.Enabled = IsSourceSpecified();
                ExitButton.Enabled = true;
            }
            else if (TabControlWizard.SelectedTab == TabPageTarget)
            {
                ListViewTargets.Enabled = true;
                BackButton.Enabled = true;
                NextButton.Enabled = IsTargetSpecified();
                ExitButton.Enabled = true;
            }
            else if (TabControlWizard.SelectedTab == TabPageOptions)
            {
                BackButton.Enabled = true;
                NextButton.Enabled = IsOptionSpecified();
                ExitButton.Enabled = true;
                // The button text is reset here because the Summary page changes it to Start, and
                // going Back from Summary would otherwise leave Start showing.
                NextButton.Text = WizardResources.GetString("IDS_NEXT_BUTTON");
            }
            else if (TabControlWizard.SelectedTab == TabPageSummary)
            {
                BackButton.Enabled = true;
                NextButton.Enabled = true;
                NextButton.Text = WizardResources.GetString("IDS_START_BUTTON");
                // Counts and resource lists are rebuilt on every UpdateControls call while Summary
                // is selected, so they always reflect the current tree checks.
                AnalyzeSourceTree();
                InitSummaryControls();
                ExitButton.Enabled = true;
            }
            else if (TabControlWizard.SelectedTab == TabPageProgress)
            {
                // The progress page relabels Next as Resume. It is enabled only in sPaused, so it
                // stays disabled while the status is sPausing or sProcessing.
                NextButton.Text = WizardResources.GetString("IDS_RESUME_BUTTON");
                BackButton.Enabled = false;
                if (ProcessStatus == ProcessStatusEnum.sPaused)
                {
                    NextButton.Enabled = true;
                }
                else
                {
                    NextButton.Enabled = false;
                }
                ExitButton.Enabled = true;
            }
            else if (TabControlWizard.SelectedTab == TabPageComplete)
            {
                BackButton.Enabled = false;
                NextButton.Enabled = false;
                ExitButton.Enabled = true;
            }
        }

        /// <summary>
        /// True only when there is a root node, the root has children, and TViewUtil.CheckedAnyNode
        /// reports a checked node under it.
        /// </summary>
        public bool IsSourceSpecified()
        {
            bool result;
            if (TreeViewDrwRes.GetNodeCount(false) == 0)
            {
                result = false;
            }
            else
            {
                TreeNode treeNode = TreeViewDrwRes.Nodes[0];
                if (treeNode.GetNodeCount(false) == 0)
                {
                    result = false;
                }
                else
                {
                    result = TViewUtil.CheckedAnyNode(treeNode);
                }
            }
            return result;
        }

        /// <summary>
        /// The separator is added only when the accumulated string is already non-empty. Starting
        /// from "", adding "A" then "B" with ", " gives "A, B". StringToEnd is not changed.
        /// </summary>
        public void AddResToString(ref string StringToEnd, ref string StringToModify, string Separator)
        {
            if (StringToModify != string.Empty)
            {
                StringToModify += Separator;
            }
            StringToModify += StringToEnd;
        }

        /// <summary>
        /// Resets the three counters and lists, then walks the root's first three children as the
        /// border, title block and sketched symbol groups. Each checked child is counted and its
        /// text appended. When the root has any children, it must have at least three for the index
        /// reads to succeed.
        /// </summary>
        private void AnalyzeSourceTree()
        {
            string Separator = WizardResources.GetString("IDS_LOG_COMMA_SPACE");
            NumSelectedBorders = 0;
            NumSelectedTitleBlocks = 0;
            NumSelectedSketchedSymbols = 0;
            StrBorders = string.Empty;
            StrTitleBlocks = string.Empty;
            StrSketchedSymbols = string.Empty;
            if (TreeViewDrwRes.GetNodeCount(false) != 0)
            {
                TreeNode treeNode = TreeViewDrwRes.Nodes[0];
                if (treeNode.GetNodeCount(false) != 0)
                {
                    TreeNode treeNode2 = treeNode.Nodes[0];
                    TreeNode treeNode3 = treeNode.Nodes[1];
                    TreeNode treeNode4 = treeNode.Nodes[2];
                    foreach (TreeNode node in treeNode2.Nodes)
                    {
                        if (node.Checked)
                        {
                            NumSelectedBorders++;
                            string str0 = node.Text;
                            AddResToString(ref str0, ref StrBorders, Separator);
                            // AddResToString does not change str0, so the node text is written
                            // back as it was.
                            node.Text = str0;
                        }
                    }
                    foreach (TreeNode node in treeNode3.Nodes)
                    {
                        if (node.Checked)
                        {
                            NumSelectedTitleBlocks++;
                            string str0 = node.Text;
                            AddResToString(ref str0, ref StrTitleBlocks, Separator);
                            node.Text = str0;
                        }
                    }
                    foreach (TreeNode node in treeNode4.Nodes)
                    {
                        if (node.Checked)
                        {
                            NumSelectedSketchedSymbols++;
                            string str0 = node.Text;
                            AddResToString(ref str0, ref StrSketchedSymbols, Separator);
                            node.Text = str0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Targets must be checked, not merely listed.
        /// </summary>
        public bool IsTargetSpecified()
        {
            bool result = ListViewTargets.CheckedItems.Count > 0;
            return result;
        }

        public bool IsOptionSpecified()
        {
            // Either answer is enough; the check only requires that the user has chosen one of the
            // two.
            bool result = RadioButtonYes.Checked | RadioButtonNo.Checked;
            return result;
        }

        /// <summary>
        /// Returns false on the first image that is linked to a file that no longer exists, after
        /// recording the resource name and the reason in SkippedResourcesDlg. Embedded images are
        /// not checked. If every linked file exists the result is true, and a failure while
        /// iterating the images also gives false.
        /// </summary>
        private bool IsSketchTransferable(ref DrawingSketch Sketch, string ResourceName)
        {
            bool result;
            bool flag = true;
            try
            {
                foreach (SketchImage sketchImage in Sketch.SketchImages)
                {
                    if (sketchImage.LinkedToFile)
                    {
                        try
                        {
                            // Reading the referenced file path can throw for an individual image.
                            // That exception is swallowed, and the loop moves on to the next
                            // image.
                            string text = sketchImage.ReferencedFileDescriptor.FullFileName;
                            if (!System.IO.File.Exists(text))
                            {
                                string Text = string.Format(WizardResources.GetString("IDS_SKIPRESOURCE_REASON_MISSING_BITMAP_FORMATTED"), text);
                                SkippedResourcesDlg.Add(ref ResourceName, ref Text);
                                result = false;
                                return result;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                result = true;
                return result;
            }
            catch (Exception)
            {
                // An exception from the SketchImages enumeration itself reaches here and makes the
                // sketch count as not transferable.
                flag = false;
            }
            result = flag;
            return result;
        }
    }
}
