/*
 * Shows a themed modal message box: callers set Title, Message, MessageButtons, MessageIcon and
 * DefaultButton before ShowDialog, and OnLoad turns those settings into the visible controls.
 * During load, ButtonsInit, IconInit and AdjustHeight run in that order. Property changes made
 * after load are not reapplied by this code. The designer code makes Cancel_button return Cancel
 * and wires OK_button to OK_button_Click, which returns Yes or OK depending on the button set.
 * ButtonsInit makes the second button return No for YesNo.
 */
using Autodesk.iLogic.Common.Resources;
using Autodesk.iLogic.CommonUI.Resources;
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.iLogic.CommonUI.UI
{
	[CLSCompliant(false)]
    public class MessageDialog : CommonForm
    {
        /// <summary>
        /// Gets/Sets title of this dialog.
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Gets/Sets message of this dialog.
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// Gets/Sets buttons show on this dialog.
        /// </summary>
        public MessageBoxButtons MessageButtons { get; set; }
        /// <summary>
        /// Gets/Sets icon show on this dialog.
        /// </summary>
        public MessageBoxIcon MessageIcon { get; set; }
        /// <summary>
        /// Gets/Sets which button is default for this dialog.
        /// </summary>
        public MessageBoxDefaultButton DefaultButton { get; set; }

        /// <summary>
        /// Number of visible buttons. It starts at 2, and ButtonsInit lowers it to 1 only for OK,
        /// which stops OnLoad from selecting the hidden second button.
        /// </summary>
        private int m_buttonCount = 2; // Normal ok / Cancel dialog
        /// <summary>
        /// The defaults give a bare dialog a single OK button with no icon; they are only read
        /// later, in OnLoad.
        /// </summary>
        public MessageDialog()
            : base()
        {
            // Set default value
            MessageButtons = MessageBoxButtons.OK;
            MessageIcon = MessageBoxIcon.None;
            DefaultButton = MessageBoxDefaultButton.Button1;

            InitializeComponent();
        }
        /// <summary>
        /// Initialize a default messange dialog with title and message
        /// </summary>
        /// <param name="message">Message for this dialog.</param>
        /// <param name="title">Title for this dialog.</param>
        public MessageDialog(string message, string title)
            : this()
        {
            // Message and Title are stored only here and copied into the label and caption when
            // the form loads.
            Message = message;
            Title = title;
        }
        /// <summary>
        /// Initialize buttons, icon, adjust height.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Base load runs first, so CommonForm's own load work is done before the buttons, icon
            // and height are adjusted.
            base.OnLoad(e);

            // ButtonsInit has to come before the default-button check below, because it sets
            // m_buttonCount.
            ButtonsInit();
            IconInit();

            // A null or empty title falls back to the Strings.iLogic resource, and the fallback is
            // written back into Title.
            if (string.IsNullOrEmpty(Title))
            {
                Title = Strings.iLogic;
            }
            this.Text = Title;
            labelMessage.Text = Message;

            // Only Button2 changes the focus. Button1 and Button3 both keep the designer's
            // default, and for an OK dialog the hidden second button is never selected.
            if (DefaultButton == MessageBoxDefaultButton.Button2 && m_buttonCount > 1)
            {
                Cancel_button.Select();
            }

            // Runs after the message text is assigned, so the label's current height is what gets
            // measured.
            AdjustHeight();
        }
        /// <summary>
        /// Adjusting height to fit the number of lines in labelMessage, do not shrink
        /// </summary>
        private void AdjustHeight()
        {
            // Example: a 40 px label with 3/3 margins and a 23 px button with 3/3 margins give
            // 40+6+23+6 = 75.
            int heightWithMessage = labelMessage.Height + labelMessage.Margin.Top + labelMessage.Margin.Bottom
                              + OK_button.Height + OK_button.Margin.Top + OK_button.Margin.Bottom;
            // The dialog only shrinks. A client height of 120 becomes 75, while a height of 60 is
            // left as it is.
            if (ClientSize.Height > heightWithMessage)
            {
                ClientSize = new System.Drawing.Size(ClientSize.Width, heightWithMessage);
            }
        }
        /// <summary>
        /// Initialize buttons by message buttons type
        /// </summary>
        private void ButtonsInit()
        {
            // For OK, Escape is mapped to OK_button, because the Cancel button is hidden. Its
            // click handler then returns OK.
            if (MessageButtons == MessageBoxButtons.OK)
            {
                m_buttonCount = 1;
                this.CancelButton = this.OK_button;

                Cancel_button.Hide();
            }
            // Other button sets, such as OKCancel, keep the designer's resource text and the
            // Cancel result.
            if (MessageButtons == MessageBoxButtons.YesNo)
            {
                // Cancel_button becomes "No" and returns No.
                OK_button.Text = Strings.Yes;
                Cancel_button.Text = Strings.No;
                Cancel_button.DialogResult = DialogResult.No;
            }
        }
        /// <summary>
        /// Show icon by message icon type
        /// </summary>
        private void IconInit()
        {
            // Reads IsDarkTheme at load time, so the icon follows whatever theme ThemeState last
            // recorded. Enum aliases such as Hand, Stop, Exclamation and Asterisk share values
            // with the cases below and match them. Any other value leaves IconOptions untouched.
            switch (MessageIcon)
            {
                case MessageBoxIcon.Error:
                    IconOptions.SvgImage = ThemeState.IsDarkTheme ? CommonDarkImages.mb_error : CommonLightImages.mb_error;
                    break;
                case MessageBoxIcon.Warning:
                    IconOptions.SvgImage = ThemeState.IsDarkTheme ? CommonDarkImages.mb_warning : CommonLightImages.mb_warning;
                    break;
                case MessageBoxIcon.Information:
                    IconOptions.SvgImage = ThemeState.IsDarkTheme ? CommonDarkImages.mb_info : CommonLightImages.mb_info;
                    break;
                case MessageBoxIcon.Question:
                    IconOptions.SvgImage = ThemeState.IsDarkTheme ? CommonDarkImages.mb_question : CommonLightImages.mb_question;
                    break;
                case MessageBoxIcon.None:
                    IconOptions.SvgImage = null;
                    break;
            }
        }
        /// <summary>
        /// Set dialog result based on button clicked. Different behavior for Yes/No dialog.
        /// </summary>
        private void OK_button_Click(object sender, EventArgs e)
        {
            // Yes for YesNo and OK for every other button set. Cancel is set by the designer on
            // Cancel_button, and No by ButtonsInit for YesNo.
            if (MessageButtons == MessageBoxButtons.YesNo)
            {
                // For yes/no dialog, return yes = 6
                DialogResult = DialogResult.Yes;
            }
            else
            {
                // Other type of dialog, return ok = 1, cancel = 2 
                DialogResult = DialogResult.OK;
            }
            // Close dialog.
            Close();
        }
        /// <summary>
        /// Release any managed resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    
        /// <summary>
        /// Builds a two-row layout: the message label sits above a button row, with OK in column 1
        /// and Cancel in column 2. Sizes, texts and positions come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageDialog));
            this.OK_button = new CommonButton();
            this.Cancel_button = new CommonButton();
            this.outertableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.buttonPanel = new System.Windows.Forms.TableLayoutPanel();
            this.labelMessage = new DevExpress.XtraEditors.LabelControl();
            this.outertableLayoutPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // OK_button
            // 
            this.OK_button.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.OK_button, "OK_button");
            this.OK_button.Name = "OK_button";
            this.OK_button.Click += new System.EventHandler(this.OK_button_Click);
            // 
            // Cancel_button
            // 
            this.Cancel_button.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.Cancel_button, "Cancel_button");
            this.Cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_button.Name = "Cancel_button";
            // 
            // outertableLayoutPanel
            // 
            this.outertableLayoutPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            resources.ApplyResources(this.outertableLayoutPanel, "outertableLayoutPanel");
            this.outertableLayoutPanel.Controls.Add(this.labelMessage, 0, 0);
            this.outertableLayoutPanel.Controls.Add(this.buttonPanel, 0, 1);
            this.outertableLayoutPanel.Name = "outertableLayoutPanel";
            // 
            // buttonPanel
            // 
            this.buttonPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Controls.Add(this.OK_button, 1, 0);
            this.buttonPanel.Controls.Add(this.Cancel_button, 2, 0);
            this.buttonPanel.Name = "buttonPanel";
            // 
            // labelMessage
            // 
            this.labelMessage.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
            this.labelMessage.Appearance.Options.UseTextOptions = true;
            this.labelMessage.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.UseMnemonic = false;
            // 
            // MessageDialog
            // 
            this.AcceptButton = this.OK_button;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.Cancel_button;
            this.Controls.Add(this.outertableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageDialog";
            this.ShowInTaskbar = false;
            this.Tag = "MessageDialog";
            this.outertableLayoutPanel.ResumeLayout(false);
            this.outertableLayoutPanel.PerformLayout();
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private CommonButton OK_button;
        private CommonButton Cancel_button;
        private DevExpress.XtraEditors.LabelControl labelMessage;
        private System.Windows.Forms.TableLayoutPanel outertableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel buttonPanel;
    }
}
