using System;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Drawing_Resource_Transfer_Wizard
{
    /// <summary>
    /// Lists what the wizard left out, one row a file (target drawings refused) or a resource (source resources
    /// that cannot be transferred), each with its reason.
    /// </summary>
    public class FileListDlg : Form
    {
        public enum ListDlgType
        {
            eFileList,
            eResourceList,
        }

        private const string c_HelpSkippedFiles = "DrawingResourceTransferWizard_Wizard_SkippedFiles.htm";

        internal ListView ListViewSkippedFiles;
        private Label LabelComment;
        private Button OKButton;
        private Button HelpDlgButton;
        private ColumnHeader ColumnName;
        private ColumnHeader ColumnReason;
        private ResourceManager Resources = new ResourceManager("Drawing_Resource_Transfer_Wizard.WizardResource", Assembly.GetExecutingAssembly());
        private ApprenticeUtil InvAppr;
        private string HelpFile = string.Empty;

        public FileListDlg()
        {
            LabelComment = new Label { Location = new Point(12, 9), Size = new Size(496, 32) };
            ColumnName = new ColumnHeader { Width = 240 };
            ColumnReason = new ColumnHeader { Width = 250 };
            ListViewSkippedFiles = new ListView
            {
                Location = new Point(12, 44),
                Size = new Size(496, 220),
                View = View.Details,
                FullRowSelect = true,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            };
            ListViewSkippedFiles.Columns.AddRange(new[] { ColumnName, ColumnReason });
            OKButton = new Button { Location = new Point(352, 274), Size = new Size(75, 23), DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            HelpDlgButton = new Button { Location = new Point(433, 274), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            HelpDlgButton.Click += HelpDlgButton_Click;
            OKButton.Text = Resources.GetString("IDS_OK_BUTTON");
            HelpDlgButton.Text = Resources.GetString("IDS_HELP_BUTTON");

            AcceptButton = OKButton;
            CancelButton = OKButton;
            ClientSize = new Size(520, 309);
            Controls.AddRange(new Control[] { LabelComment, ListViewSkippedFiles, OKButton, HelpDlgButton });
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            SetDlgType(ListDlgType.eFileList);
        }

        public void SetDlgType(ListDlgType DlgType)
        {
            bool files = DlgType == ListDlgType.eFileList;
            Text = Resources.GetString(files ? "IDS_SKIPPED_FILES_TITLE" : "IDS_SKIPPED_RESOURCES_TITLE");
            LabelComment.Text = Resources.GetString(files ? "IDS_SKIPPED_FILES_COMMENT" : "IDS_SKIPPED_RESOURCES_COMMENT");
            ColumnName.Text = Resources.GetString(files ? "IDS_WIZARDDLG_HEADER_FILE" : "IDS_SKIPPED_HEADER_RESOURCE");
            ColumnReason.Text = Resources.GetString("IDS_SKIPPED_HEADER_REASON");
        }

        public void SetInvAppr(ApprenticeUtil Appr)
        {
            InvAppr = Appr;
        }

        public void SetHelpFile(string File)
        {
            HelpFile = File;
        }

        public void SetFont(Font NewFont)
        {
            Font = NewFont;
        }

        public void Add(ref string Name, ref string Reason)
        {
            ListViewSkippedFiles.Items.Add(new ListViewItem(new[] { Name, Reason }));
        }

        private void HelpDlgButton_Click(object sender, EventArgs e)
        {
            try
            {
                string topic = c_HelpSkippedFiles;
                InvAppr?.DisplayHelpTopic(ref HelpFile, ref topic);
            }
            catch (Exception)
            {
            }
        }
    }
}
