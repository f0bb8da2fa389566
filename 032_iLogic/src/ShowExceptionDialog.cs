/*
 * Shows an error as read-only text on two tabs: RichTextMessage on the first, and
 * RichTextMoreInfo, without word wrap, on the second. Only the OK button is shown, and it also
 * serves as the cancel button, so Escape closes the dialog. Themes are applied on load and scroll
 * bars are set once the dialog is shown.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Autodesk.iLogic.CommonUI.UI;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using Microsoft.VisualBasic.CompilerServices;

namespace iLogic;

[DesignerGenerated]
internal class ShowExceptionDialog : CommonModalDialog
{
	internal TableLayoutPanel TableLayoutPanel2;

	internal XtraTabControl TabControl1;

	internal XtraTabPage TabPage1;

	internal XtraTabPage TabPage2;

	internal CommonMemoEdit RichTextMessage;

	internal CommonMemoEdit RichTextMoreInfo;

	internal ShowExceptionDialog()
	{
		InitializeComponent();
		base.Tag = "ExceptionDialog";
		CancelButton = (IButtonControl)base.OkButton;
		((RepositoryItem)RichTextMessage.Properties).ContextMenuStrip = new ContextMenuStrip();
		((RepositoryItem)RichTextMoreInfo.Properties).ContextMenuStrip = new ContextMenuStrip();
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
		// Passes each editor's WordWrap setting, which is false for RichTextMoreInfo.
		RichTextMessage.EnableScrollbar(RichTextMessage.Properties.WordWrap);
		RichTextMoreInfo.EnableScrollbar(RichTextMoreInfo.Properties.WordWrap);
	}

	[DebuggerStepThrough]
	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(ShowExceptionDialog));
		TableLayoutPanel2 = new TableLayoutPanel();
		TabControl1 = new XtraTabControl();
		TabPage1 = new XtraTabPage();
		RichTextMessage = new CommonMemoEdit();
		TabPage2 = new XtraTabPage();
		RichTextMoreInfo = new CommonMemoEdit();
		TableLayoutPanel2.SuspendLayout();
		((ISupportInitialize)TabControl1).BeginInit();
		TabControl1.SuspendLayout();
		TabPage1.SuspendLayout();
		((ISupportInitialize)RichTextMessage.Properties).BeginInit();
		TabPage2.SuspendLayout();
		((ISupportInitialize)RichTextMoreInfo.Properties).BeginInit();
		SuspendLayout();
		resources.ApplyResources(TableLayoutPanel2, "TableLayoutPanel2");
		TableLayoutPanel2.Controls.Add(TabControl1, 0, 0);
		TableLayoutPanel2.Name = "TableLayoutPanel2";
		resources.ApplyResources(TabControl1, "TabControl1");
		TabControl1.Name = "TabControl1";
		TabControl1.SelectedTabPage = TabPage1;
		TabControl1.TabPages.AddRange(new XtraTabPage[2] { TabPage1, TabPage2 });
		TabPage1.Controls.Add(RichTextMessage);
		resources.ApplyResources(TabPage1, "TabPage1");
		TabPage1.Name = "TabPage1";
		resources.ApplyResources(RichTextMessage, "RichTextMessage");
		RichTextMessage.Name = "RichTextMessage";
		((RepositoryItem)RichTextMessage.Properties).BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
		((RepositoryItem)RichTextMessage.Properties).ReadOnly = true;
		RichTextMessage.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
		TabPage2.Controls.Add(RichTextMoreInfo);
		resources.ApplyResources(TabPage2, "TabPage2");
		TabPage2.Name = "TabPage2";
		resources.ApplyResources(RichTextMoreInfo, "RichTextMoreInfo");
		RichTextMoreInfo.Name = "RichTextMoreInfo";
		((RepositoryItem)RichTextMoreInfo.Properties).BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
		((RepositoryItem)RichTextMoreInfo.Properties).ReadOnly = true;
		RichTextMoreInfo.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
		RichTextMoreInfo.Properties.WordWrap = false;
		resources.ApplyResources(this, "$this");
		AutoScaleMode = AutoScaleMode.Dpi;
		Controls.Add(TableLayoutPanel2);
		Name = "ShowExceptionDialog";
		ShowCancelButton = false;
		Controls.SetChildIndex(TableLayoutPanel2, 0);
		TableLayoutPanel2.ResumeLayout(false);
		((ISupportInitialize)TabControl1).EndInit();
		TabControl1.ResumeLayout(false);
		TabPage1.ResumeLayout(false);
		((ISupportInitialize)RichTextMessage.Properties).EndInit();
		TabPage2.ResumeLayout(false);
		((ISupportInitialize)RichTextMoreInfo.Properties).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}
}
