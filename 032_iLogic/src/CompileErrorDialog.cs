/*
 * Shows a modal dialog with two read-only, borderless memo tabs, one for a message and one for
 * more information, which callers fill through the internal memo fields after construction.
 * InitializeComponent builds both memos with scrolling and word wrap off. OnLoad then themes them,
 * and OnShown turns on scrollbars according to each memo's word-wrap setting.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using DevExpress.XtraTab;
using DevExpress.XtraEditors.Controls;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.CommonUI.UI;
using Microsoft.VisualBasic.CompilerServices;

namespace iLogic
{

    internal class CompileErrorDialog : CommonModalDialog
    {

        //Required by the Windows Form Designer
        internal Autodesk.iLogic.CommonUI.UI.CommonMemoEdit RichTextMessage;
        internal Autodesk.iLogic.CommonUI.UI.CommonMemoEdit RichTextMoreInfo;
        internal XtraTabControl TabControl1;
        internal XtraTabPage TabPage1;
        internal XtraTabPage TabPage2;

        internal CompileErrorDialog()
        {
            InitializeComponent();
            base.Tag = "CompileErrorDialog";
            // Because the cancel button is hidden, Escape closes the dialog through the OK button.
            this.CancelButton = this.OkButton;
            RichTextMessage.Properties.ContextMenuStrip = new ContextMenuStrip();
            RichTextMoreInfo.Properties.ContextMenuStrip = new ContextMenuStrip();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            RichTextMessage.ApplyTheme();
            RichTextMoreInfo.ApplyTheme();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            RichTextMessage.EnableScrollbar(RichTextMessage.Properties.WordWrap);
            RichTextMoreInfo.EnableScrollbar(RichTextMoreInfo.Properties.WordWrap);
        }

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CompileErrorDialog));
            this.TabControl1 = new XtraTabControl();
            this.TabPage1 = new XtraTabPage();
            this.RichTextMessage = new Autodesk.iLogic.CommonUI.UI.CommonMemoEdit();
            this.TabPage2 = new XtraTabPage();
            this.RichTextMoreInfo = new Autodesk.iLogic.CommonUI.UI.CommonMemoEdit();
            ((ISupportInitialize)this.TabControl1).BeginInit();
            this.TabControl1.SuspendLayout();
            this.TabPage1.SuspendLayout();
            ((ISupportInitialize)this.RichTextMessage.Properties).BeginInit();
            this.TabPage2.SuspendLayout();
            ((ISupportInitialize)this.RichTextMoreInfo.Properties).BeginInit();
            this.SuspendLayout();
            // 
            // TabControl1
            // 
            resources.ApplyResources(this.TabControl1, "TabControl1");
            this.TabControl1.Name = "TabControl1";
            this.TabControl1.SelectedTabPage = this.TabPage1;
            this.TabControl1.TabPages.AddRange(new XtraTabPage[] { this.TabPage1, this.TabPage2 });
            // 
            // TabPage1
            // 
            this.TabPage1.Controls.Add(this.RichTextMessage);
            resources.ApplyResources(this.TabPage1, "TabPage1");
            this.TabPage1.Name = "TabPage1";
            // 
            // RichTextMessage
            // 
            resources.ApplyResources(this.RichTextMessage, "RichTextMessage");
            this.RichTextMessage.Name = "RichTextMessage";
            this.RichTextMessage.Properties.BorderStyle = BorderStyles.NoBorder;
            this.RichTextMessage.Properties.ReadOnly = true;
            this.RichTextMessage.Properties.ScrollBars = ScrollBars.None;
            this.RichTextMessage.Properties.WordWrap = false;
            // 
            // TabPage2
            // 
            this.TabPage2.Controls.Add(this.RichTextMoreInfo);
            resources.ApplyResources(this.TabPage2, "TabPage2");
            this.TabPage2.Name = "TabPage2";
            // 
            // RichTextMoreInfo
            // 
            resources.ApplyResources(this.RichTextMoreInfo, "RichTextMoreInfo");
            this.RichTextMoreInfo.Name = "RichTextMoreInfo";
            this.RichTextMoreInfo.Properties.BorderStyle = BorderStyles.NoBorder;
            this.RichTextMoreInfo.Properties.ReadOnly = true;
            this.RichTextMoreInfo.Properties.ScrollBars = ScrollBars.None;
            this.RichTextMoreInfo.Properties.WordWrap = false;
            // 
            // CompileErrorDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.TabControl1);
            this.Name = "CompileErrorDialog";
            this.ShowCancelButton = false;
            this.Controls.SetChildIndex(this.TabControl1, 0);
            ((ISupportInitialize)this.TabControl1).EndInit();
            this.TabControl1.ResumeLayout(false);
            this.TabPage1.ResumeLayout(false);
            ((ISupportInitialize)this.RichTextMessage.Properties).EndInit();
            this.TabPage2.ResumeLayout(false);
            ((ISupportInitialize)this.RichTextMoreInfo.Properties).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
