using System;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Drawing_Resource_Transfer_Wizard
{
    /// <summary>
    /// The small progress window beside the copy run: it shows the resources done for the current target and
    /// offers Pause. Pause hands over to the wizard (ProcessPaused) and closes it; resuming opens a new one.
    /// </summary>
    public class ThreadDlg : Form
    {
        private ProgressBar ProgressResources;
        private Label LabelProgress;
        private Button PauseButton;
        private ResourceManager Resources = new ResourceManager("Drawing_Resource_Transfer_Wizard.WizardResource", Assembly.GetExecutingAssembly());
        private DRTransferWizard Wizard;

        public ThreadDlg()
        {
            LabelProgress = new Label { Location = new Point(12, 9), Size = new Size(276, 20) };
            ProgressResources = new ProgressBar { Location = new Point(12, 32), Size = new Size(276, 20) };
            PauseButton = new Button { Location = new Point(213, 62), Size = new Size(75, 23) };
            PauseButton.Text = Resources.GetString("IDS_PAUSE_BUTTON");
            PauseButton.Click += PauseButton_Click;
            Text = Resources.GetString("IDS_THREADDLG_TITLE");
            ClientSize = new Size(300, 96);
            Controls.AddRange(new Control[] { LabelProgress, ProgressResources, PauseButton });
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        public void SetFont(Font NewFont)
        {
            Font = NewFont;
        }

        /// <summary>
        /// Start shows the window beside Owner; Finished closes it; in between it shows Processed of Total.
        /// </summary>
        public void UpdateThreadProcess(int Processed, int Total, bool Start, bool Finished, DRTransferWizard Owner)
        {
            Wizard = Owner;
            if (IsDisposed)
            {
                return;
            }
            if (Finished)
            {
                Close();
                return;
            }
            if (Start && !Visible && !IsDisposed)
            {
                Show(Owner);
            }
            ProgressResources.Maximum = Math.Max(Total, 1);
            ProgressResources.Value = Math.Min(Math.Max(Processed, 0), ProgressResources.Maximum);
            LabelProgress.Text = string.Format(Resources.GetString("IDS_THREADDLG_PROGRESS"), Processed, Total);
        }

        private void PauseButton_Click(object sender, EventArgs e)
        {
            Close();
            Wizard.ProcessPaused = true;
        }
    }
}
