using System;
using System.Windows.Forms;

namespace Autodesk.iLogic.CommonUI.UI
{
    partial class CommonModalDialog : CommonForm
    {
        private System.ComponentModel.IContainer components;
        private CommonHelpButton m_helpButton;
        private CommonButton m_cancelButton;
        private CommonButton m_okButton;
        private CommonButton m_applyButton;
        private TableLayoutPanel m_buttonLayoutPanel;
        private CommonButton m_extraButton;
        private bool m_showCancelButton = true;
        private bool m_showApplyButton;
        private bool m_showHelpButton;
        private bool m_showExtraButton;
        private bool m_showSecondExtraButton;
        private bool m_supportOldTheme;
        private CommonButton m_secondExtraButton;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommonModalDialog));
            this.m_buttonLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_helpButton = new Autodesk.iLogic.CommonUI.UI.CommonHelpButton();
            this.m_applyButton = new Autodesk.iLogic.CommonUI.UI.CommonButton();
            this.m_extraButton = new Autodesk.iLogic.CommonUI.UI.CommonButton();
            this.m_secondExtraButton = new Autodesk.iLogic.CommonUI.UI.CommonButton();
            this.m_okButton = new Autodesk.iLogic.CommonUI.UI.CommonButton();
            this.m_cancelButton = new Autodesk.iLogic.CommonUI.UI.CommonButton();
            this.m_buttonLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_buttonLayoutPanel
            // 
            resources.ApplyResources(this.m_buttonLayoutPanel, "m_buttonLayoutPanel");
            this.m_buttonLayoutPanel.Controls.Add(this.m_helpButton, 0, 0);
            this.m_buttonLayoutPanel.Controls.Add(this.m_applyButton, 6, 0);
            this.m_buttonLayoutPanel.Controls.Add(this.m_extraButton, 3, 0);
            this.m_buttonLayoutPanel.Controls.Add(this.m_secondExtraButton, 2, 0);
            this.m_buttonLayoutPanel.Controls.Add(this.m_okButton, 4, 0);
            this.m_buttonLayoutPanel.Controls.Add(this.m_cancelButton, 5, 0);
            this.m_buttonLayoutPanel.CausesValidation = false;
            this.m_buttonLayoutPanel.Name = "m_buttonLayoutPanel";
            // 
            // m_helpButton
            // 
            this.m_helpButton.AllowFocus = false;
            resources.ApplyResources(this.m_helpButton, "m_helpButton");
            this.m_helpButton.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_helpButton.CausesValidation = false;
            this.m_helpButton.HelpTopic = "";
            this.m_helpButton.Name = "m_helpButton";
            this.m_helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // m_applyButton
            // 
            resources.ApplyResources(this.m_applyButton, "m_applyButton");
            this.m_applyButton.Name = "m_applyButton";
            this.m_applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // m_extraButton
            // 
            resources.ApplyResources(this.m_extraButton, "m_extraButton");
            this.m_extraButton.Name = "m_extraButton";
            this.m_extraButton.Click += new System.EventHandler(this.extraButton_Click);
            // 
            // m_secondExtraButton
            // 
            resources.ApplyResources(this.m_secondExtraButton, "m_secondExtraButton");
            this.m_secondExtraButton.Name = "m_secondExtraButton";
            this.m_secondExtraButton.Click += new System.EventHandler(this.secondExtraButton_Click);
            // 
            // m_okButton
            // 
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.m_okButton, "m_okButton");
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.CausesValidation = false;
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_cancelButton, "m_cancelButton");
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // CommonModalDialog
            //
            this.AcceptButton = m_okButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.CancelButton = m_cancelButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_buttonLayoutPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CommonModalDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.m_buttonLayoutPanel.ResumeLayout(false);
            this.m_buttonLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
