/*
 * Shows the captured code read-only so the user can copy it, with a button that empties the
 * captured text. UpdateCode pulls the current text from CodeClipboard, scrolls to its end, and
 * enables the clear button only when there is text. The clear button empties CodeClipboard,
 * refreshes the view, and then calls the callback given to the constructor. Mouse and key handlers
 * collapse any selection and keep the caret at the end of the text, and the editor's context menu
 * is emptied before it shows.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.iLogic.CommonUI.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using iLogic.My.Resources;

namespace iLogic.ManagedDrawing
{
    internal class CodeClipboardDialog : CommonForm
    {
        private readonly Action _clearClipboardCallback;
        
        public CodeClipboardDialog(Action clearClipboardCallback)
        {
            InitializeComponent();
            Tag = "CodeClipBoardDialog";
            
            // Stored here and invoked by ClearClipboardButton_Click after the text has been
            // cleared and the view refreshed.
            _clearClipboardCallback = clearClipboardCallback;
            codeTextBox.ToolTip = StringsA1.DrawingGenerateCodeToolTip;
        }
        
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Runs after base.OnShown so the editor already exists on screen when its scrollbar is
            // set up according to its word-wrap setting.
            codeTextBox.EnableScrollbar(codeTextBox.Properties.WordWrap);
        }

        internal void UpdateCode()
        {
            var ourCode = CodeClipboard.GetUsefulTextIfOurCode();
            codeTextBox.Text = ourCode;
            var empty = String.IsNullOrEmpty(ourCode);
            if (!empty)
            {
                // Scrolling is skipped for empty text because there is nothing to bring into view.
                ScrollToEnd();
            }
            // The button is disabled whenever the stored text is empty, including straight after
            // Clear.
            clearClipboardButton.Enabled = !empty;
            //otherwise nothing shows in the drawing notation editor
            StandardAddInServer.Instance.Application.UserInterfaceManager.DoEvents();
        }

        void ScrollToEnd()
        {
            codeTextBox.SelectionStart = codeTextBox.Text.Length;
            codeTextBox.ScrollToCaret();
        }

        private void OK_Button_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ClearClipboardButton_Click(object sender, EventArgs e)
        {
            // Order matters: the store is emptied first, so UpdateCode shows an empty editor and
            // disables this button, and only then is the callback run.
            CodeClipboard.Clear();
            UpdateCode();
            _clearClipboardCallback.Invoke();
            codeTextBox.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
            // Focus moves to the editor because the clear button was just disabled by UpdateCode.
            this.ActiveControl = codeTextBox;
        }

        private void codeTextBox_MouseResetSelectionLength(object sender, MouseEventArgs e)
        {
            // Wired to MouseMove, so a drag selection is collapsed as soon as it starts to grow.
            if (codeTextBox.SelectionLength != 0)
            {
                codeTextBox.SelectionLength = 0;
            }
        }

        private void codeTextBox_MouseResetSelectionStart(object sender, MouseEventArgs e)
        {
            // Wired to both MouseDown and MouseUp: each click puts the caret back at the end of
            // the text instead of where the user clicked.
            codeTextBox.SelectionStart = codeTextBox.Text.Length;
        }

        private void codeTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            //allow cntrl+c but ignore everything else
            if (codeTextBox.SelectionLength != 0)
            {
                // Runs on key release, after any key action has already happened, and then drops
                // the selection and returns the caret to the end.
                codeTextBox.SelectionLength = 0;
            }
            codeTextBox.SelectionStart = codeTextBox.Text.Length;
        }

        private void codeTextBox_BeforeShowMenu(object sender, BeforeShowMenuEventArgs e)
        {
            // Removing every item before the menu opens leaves the editor with no context menu
            // commands.
            e.Menu.Items.Clear();
        }


        #region InitializeComponent

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        private System.Windows.Forms.TableLayoutPanel mainTableLayoutPanel;
        internal System.Windows.Forms.TableLayoutPanel bottomButtonsLayoutPanel;
        private Autodesk.iLogic.CommonUI.UI.CommonButton OK_Button;
        private Autodesk.iLogic.CommonUI.UI.CommonMemoEdit codeTextBox;

        private Autodesk.iLogic.CommonUI.UI.CommonButton clearClipboardButton;

        /// <summary>
        /// The editor is set up as read-only with no border and no scrollbars, and layout and text
        /// come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CodeClipboardDialog));
            this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.bottomButtonsLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.OK_Button = new Autodesk.iLogic.CommonUI.UI.CommonButton();
            this.clearClipboardButton = new Autodesk.iLogic.CommonUI.UI.CommonButton();
            this.codeTextBox = new Autodesk.iLogic.CommonUI.UI.CommonMemoEdit();
            this.mainTableLayoutPanel.SuspendLayout();
            this.bottomButtonsLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.codeTextBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // mainTableLayoutPanel
            // 
            resources.ApplyResources(this.mainTableLayoutPanel, "mainTableLayoutPanel");
            this.mainTableLayoutPanel.Controls.Add(this.bottomButtonsLayoutPanel, 0, 1);
            this.mainTableLayoutPanel.Controls.Add(this.codeTextBox, 0, 0);
            this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            // 
            // bottomButtonsLayoutPanel
            // 
            resources.ApplyResources(this.bottomButtonsLayoutPanel, "bottomButtonsLayoutPanel");
            this.bottomButtonsLayoutPanel.Controls.Add(this.OK_Button, 0, 0);
            this.bottomButtonsLayoutPanel.Controls.Add(this.clearClipboardButton, 1, 0);
            this.bottomButtonsLayoutPanel.Name = "bottomButtonsLayoutPanel";
            // 
            // OK_Button
            // 
            resources.ApplyResources(this.OK_Button, "OK_Button");
            this.OK_Button.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK_Button.Name = "OK_Button";
            this.OK_Button.Click += new System.EventHandler(this.OK_Button_Click);
            // 
            // clearClipboardButton
            // 
            resources.ApplyResources(this.clearClipboardButton, "clearClipboardButton");
            this.clearClipboardButton.Name = "clearClipboardButton";
            this.clearClipboardButton.Click += new System.EventHandler(this.ClearClipboardButton_Click);
            // 
            // codeTextBox
            // 
            resources.ApplyResources(this.codeTextBox, "codeTextBox");
            this.codeTextBox.Name = "codeTextBox";
            this.codeTextBox.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.codeTextBox.Properties.ReadOnly = true;
            this.codeTextBox.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.codeTextBox.Properties.BeforeShowMenu += new DevExpress.XtraEditors.Controls.BeforeShowMenuEventHandler(this.codeTextBox_BeforeShowMenu);
            this.codeTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.codeTextBox_KeyUp);
            this.codeTextBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.codeTextBox_MouseResetSelectionStart);
            this.codeTextBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.codeTextBox_MouseResetSelectionLength);
            this.codeTextBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.codeTextBox_MouseResetSelectionStart);
            // 
            // CodeClipboardDialog
            // 
            this.AcceptButton = this.OK_Button;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainTableLayoutPanel);
            this.Name = "CodeClipboardDialog";
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.mainTableLayoutPanel.PerformLayout();
            this.bottomButtonsLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.codeTextBox.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
