/*
 * Builds the whole wizard form in code: six tab pages of positioned controls, the tab control
 * holding them, the button row and the status bar, then fixed-dialog form settings. NewLabel
 * places the many plain labels, and WizardTabControl guards focus changes while its pages are
 * swapped.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Drawing_Resource_Transfer_Wizard
{
    public partial class DRTransferWizard
    {
        /// <summary>
        /// Creates the wizard's controls: a title line, the tab control whose pages ActivatePage shows one at a
        /// time, Help/Back/Next/Exit below it and the status bar. Texts that Wizard_Load sets from WizardResource
        /// are left empty here. Every control is assigned through its property so that its events are wired.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ToolTip1 = new ToolTip(components);
            ImageListSourceTree = new ImageList(components);
            ImageListTreeStates = new ImageList(components);
            OpenSourceFileDialog = new OpenFileDialog();
            OpenTargetFilesDialog = new OpenFileDialog { Multiselect = true };

            Banner = new PictureBox { Location = new Point(8, 4), Size = new Size(24, 24), SizeMode = PictureBoxSizeMode.Zoom };
            LabelWizardTitle = new Label { Location = new Point(40, 8), Size = new Size(570, 20), Font = new Font(Font, FontStyle.Bold) };
            TabControlWizard = new WizardTabControl { Location = new Point(0, 32), Size = new Size(620, 352), SizeMode = TabSizeMode.Fixed };

            // Welcome
            TabPageWelcome = new TabPage();
            PictureBoxWelcome = new PictureBox { SizeMode = PictureBoxSizeMode.StretchImage };
            LabelWelcomeSubtitle = NewLabel(145, 24, 450, 40, new Font(Font.FontFamily, 12, FontStyle.Bold));
            LabelWelcomeText = NewLabel(145, 70, 450, 190);
            LabelPressNext = NewLabel(145, 280, 450, 20);
            TabPageWelcome.Controls.AddRange(new Control[] { PictureBoxWelcome, LabelWelcomeSubtitle, LabelWelcomeText, LabelPressNext });

            // Source drawing and its resources
            TabPageSource = new TabPage();
            LabelSourceDrawing = NewLabel(8, 10, 440, 16);
            TextBoxSrcDrw = new TextBox { Location = new Point(8, 28), Size = new Size(560, 20), ReadOnly = true };
            ButtonSource = new Button { Location = new Point(574, 27), Size = new Size(30, 22), Text = "..." };
            LabelSourceResource = NewLabel(8, 58, 300, 16);
            TreeViewDrwRes = new TreeView { Location = new Point(8, 76), Size = new Size(300, 240), CheckBoxes = true, HideSelection = false };
            LabelPreview = NewLabel(316, 58, 280, 16);
            PictureBoxPreview = new PictureBox { Location = new Point(316, 76), Size = new Size(288, 240), SizeMode = PictureBoxSizeMode.Zoom, BorderStyle = BorderStyle.FixedSingle };
            TabPageSource.Controls.AddRange(new Control[] { LabelSourceDrawing, TextBoxSrcDrw, ButtonSource, LabelSourceResource, TreeViewDrwRes, LabelPreview, PictureBoxPreview });

            // Target drawings
            TabPageTarget = new TabPage();
            ListViewTargets = new ListView { Location = new Point(8, 10), Size = new Size(596, 272), View = View.Details, CheckBoxes = true, FullRowSelect = true };
            ButtonAddFiles = new Button { Location = new Point(8, 290), Size = new Size(120, 24), Text = "Add Files..." };
            TabPageTarget.Controls.AddRange(new Control[] { ListViewTargets, ButtonAddFiles });

            // Options
            TabPageOptions = new TabPage();
            PictureBoxOptions = new PictureBox { SizeMode = PictureBoxSizeMode.StretchImage };
            LabelOptionsComment = NewLabel(145, 24, 450, 40);
            GroupBox1 = new GroupBox { Location = new Point(145, 70), Size = new Size(450, 80) };
            RadioButtonYes = new RadioButton { Location = new Point(16, 22), Size = new Size(420, 20) };
            RadioButtonNo = new RadioButton { Location = new Point(16, 48), Size = new Size(420, 20) };
            GroupBox1.Controls.AddRange(new Control[] { RadioButtonYes, RadioButtonNo });
            LabelOptionsNote = NewLabel(145, 160, 450, 60);
            TabPageOptions.Controls.AddRange(new Control[] { PictureBoxOptions, LabelOptionsComment, GroupBox1, LabelOptionsNote });

            // Summary
            TabPageSummary = new TabPage();
            PictureBoxSummary = new PictureBox { SizeMode = PictureBoxSizeMode.StretchImage };
            LabelStartSubtitle = NewLabel(145, 24, 450, 30, new Font(Font.FontFamily, 12, FontStyle.Bold));
            LabelStartComment = NewLabel(145, 58, 450, 40);
            GroupBox2 = new GroupBox { Location = new Point(145, 104), Size = new Size(450, 146) };
            LabelNumBorders = NewLabel(12, 20, 300, 18);
            LabelSelectedBorders = NewLabel(320, 20, 120, 18);
            LabelNumTBlocks = NewLabel(12, 44, 300, 18);
            LabelSelectedTitleBlocks = NewLabel(320, 44, 120, 18);
            LabelNumSSymbols = NewLabel(12, 68, 300, 18);
            LabelSelectedSketchedSymbols = NewLabel(320, 68, 120, 18);
            LabelNumTargetDrawings = NewLabel(12, 92, 300, 18);
            LabelTargetDrawings = NewLabel(320, 92, 120, 18);
            LabelReplaceExistingResource = NewLabel(12, 116, 300, 18);
            LabelReplaceExisting = NewLabel(320, 116, 120, 18);
            GroupBox2.Controls.AddRange(new Control[] { LabelNumBorders, LabelSelectedBorders, LabelNumTBlocks, LabelSelectedTitleBlocks, LabelNumSSymbols, LabelSelectedSketchedSymbols, LabelNumTargetDrawings, LabelTargetDrawings, LabelReplaceExistingResource, LabelReplaceExisting });
            TabPageSummary.Controls.AddRange(new Control[] { PictureBoxSummary, LabelStartSubtitle, LabelStartComment, GroupBox2 });

            // Progress
            TabPageProgress = new TabPage();
            LabelProgressOverall = NewLabel(8, 10, 300, 16);
            ProgressBar1 = new ProgressBar { Location = new Point(8, 28), Size = new Size(596, 18), Step = 1 };
            LabelProgressStatus = NewLabel(8, 54, 150, 16);
            LabelStatus = NewLabel(160, 54, 440, 16);
            LabelFileProcessedText = NewLabel(8, 74, 150, 16);
            LabelFileProcessed = NewLabel(160, 74, 80, 16);
            LabelFileSkippedText = NewLabel(8, 94, 150, 16);
            LabelFilesSkipped = NewLabel(160, 94, 80, 16);
            LabelCurrentFileText = NewLabel(8, 114, 150, 16);
            LabelCurrentFile = NewLabel(160, 114, 444, 16);
            LabelLog = NewLabel(8, 136, 300, 16);
            TextBoxProgress = new TextBox { Location = new Point(8, 154), Size = new Size(596, 162), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
            TabPageProgress.Controls.AddRange(new Control[] { LabelProgressOverall, ProgressBar1, LabelProgressStatus, LabelStatus, LabelFileProcessedText, LabelFileProcessed, LabelFileSkippedText, LabelFilesSkipped, LabelCurrentFileText, LabelCurrentFile, LabelLog, TextBoxProgress });

            // Complete
            TabPageComplete = new TabPage();
            PictureBoxComplete = new PictureBox { SizeMode = PictureBoxSizeMode.StretchImage };
            LabelProcessCompleteSubtitle = NewLabel(145, 24, 450, 30, new Font(Font.FontFamily, 12, FontStyle.Bold));
            LabelProcessCompleted = NewLabel(145, 58, 450, 20);
            LabelFinalResults = NewLabel(145, 84, 450, 16);
            TextBoxComplete = new TextBox { Location = new Point(145, 102), Size = new Size(459, 214), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
            TabPageComplete.Controls.AddRange(new Control[] { PictureBoxComplete, LabelProcessCompleteSubtitle, LabelProcessCompleted, LabelFinalResults, TextBoxComplete });

            // Buttons and status bar
            WizardHelpButton = new Button { Location = new Point(8, 392), Size = new Size(80, 24), Text = "Help" };
            BackButton = new Button { Location = new Point(356, 392), Size = new Size(80, 24) };
            NextButton = new Button { Location = new Point(440, 392), Size = new Size(80, 24) };
            ExitButton = new Button { Location = new Point(530, 392), Size = new Size(80, 24) };
            StatusBarPanel1 = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
            WizardStatusBar = new StatusStrip();
            WizardStatusBar.Items.Add(StatusBarPanel1);

            ClientSize = new Size(620, 446);
            Controls.AddRange(new Control[] { Banner, LabelWizardTitle, TabControlWizard, WizardHelpButton, BackButton, NextButton, ExitButton, WizardStatusBar });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            KeyPreview = true;
        }

        /// <summary>
        /// The wizard's tab control. Under mono, clearing the pages while a control on the page has the focus (the
        /// log box, when ActivatePage shows the Complete page) makes TabControl look up its selected page at an
        /// index already gone; the page's enter and leave are then skipped instead of throwing.
        /// </summary>
        private class WizardTabControl : TabControl
        {
            protected override void OnEnter(System.EventArgs e)
            {
                // An index of TabCount or more means the selected page no longer exists, so the
                // base handler is not reached.
                if (SelectedIndex < TabCount)
                {
                    base.OnEnter(e);
                }
            }

            protected override void OnLeave(System.EventArgs e)
            {
                if (SelectedIndex < TabCount)
                {
                    base.OnLeave(e);
                }
            }
        }

        /// <summary>
        /// Gives a label only its bounds; with no font it inherits the form's, so only the page
        /// subtitles, which pass a 12-point bold font, differ.
        /// </summary>
        private Label NewLabel(int x, int y, int width, int height, Font font = null)
        {
            var label = new Label { Location = new Point(x, y), Size = new Size(width, height) };
            if (font != null)
            {
                label.Font = font;
            }
            return label;
        }
    }
}
