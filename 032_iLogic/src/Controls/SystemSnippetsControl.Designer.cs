#region Using directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.iLogic.CommonUI.UI;
using DevExpress.XtraEditors;

#endregion

namespace iLogic.Controls
{
    internal partial class SystemSnippetsControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.IContainer components = null;
        internal CommonContextMenuStrip SnippetsSystemContextMenu;
        internal ToolStripMenuItem CopyToUserToolStripMenuItem;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar m_toolbar;
        private DevExpress.XtraBars.BarDockControl barDockControl1;
        private DevExpress.XtraBars.BarDockControl barDockControl2;
        private DevExpress.XtraBars.BarDockControl barDockControl3;
        private DevExpress.XtraBars.BarDockControl barDockControl4;
        private DevExpress.XtraBars.BarCheckItem m_filterFavoritesCheckItem;
        private DevExpress.XtraBars.BarButtonItem m_editFavoritesButton;
        private DevExpress.XtraBars.BarCheckItem m_searchCheckItem;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            } 
            base.Dispose(disposing);
        }

        
		#region Component Designer generated code
		
					
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemSnippetsControl));
            this.SnippetsSystemContextMenu = new CommonContextMenuStrip(this.components);
            this.CopyToUserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.m_toolbar = new DevExpress.XtraBars.Bar();
            this.m_filterFavoritesCheckItem = new DevExpress.XtraBars.BarCheckItem();
            this.m_editFavoritesButton = new DevExpress.XtraBars.BarButtonItem();
            this.m_searchCheckItem = new DevExpress.XtraBars.BarCheckItem();
            this.barDockControl1 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl2 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl3 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl4 = new DevExpress.XtraBars.BarDockControl();
            this.SnippetsSystemContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // snippetsTree
            // 
            this.snippetsTree.ContextMenuStrip = this.SnippetsSystemContextMenu;
            resources.ApplyResources(this.snippetsTree, "snippetsTree");
            // 
            // SnippetsSystemContextMenu
            // 
            this.SnippetsSystemContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CopyToUserToolStripMenuItem});
            this.SnippetsSystemContextMenu.Name = "SnippetsContextMenuStrip";
            resources.ApplyResources(this.SnippetsSystemContextMenu, "SnippetsSystemContextMenu");
            // 
            // CopyToUserToolStripMenuItem
            // 
            this.CopyToUserToolStripMenuItem.Name = "CopyToUserToolStripMenuItem";
            resources.ApplyResources(this.CopyToUserToolStripMenuItem, "CopyToUserToolStripMenuItem");
            this.CopyToUserToolStripMenuItem.Click += new System.EventHandler(this.CopyToUserToolStripMenuItem_Click);
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.m_toolbar});
            this.barManager1.DockControls.Add(this.barDockControl1);
            this.barManager1.DockControls.Add(this.barDockControl2);
            this.barManager1.DockControls.Add(this.barDockControl3);
            this.barManager1.DockControls.Add(this.barDockControl4);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.m_filterFavoritesCheckItem,
            this.m_editFavoritesButton,
            this.m_searchCheckItem});
            this.barManager1.MaxItemId = 5;
            // 
            // barManager1.ToolTipController
            // 
            this.barManager1.ToolTipController = this.toolTipController1;
            // 
            // m_toolbar
            // 
            this.m_toolbar.BarName = "Tools";
            this.m_toolbar.DockCol = 0;
            this.m_toolbar.DockRow = 0;
            this.m_toolbar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.m_toolbar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.m_filterFavoritesCheckItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_editFavoritesButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_searchCheckItem)});
            this.m_toolbar.OptionsBar.AllowQuickCustomization = false;
            this.m_toolbar.OptionsBar.DisableClose = true;
            this.m_toolbar.OptionsBar.DisableCustomization = true;
            this.m_toolbar.OptionsBar.DrawDragBorder = false;
            this.m_toolbar.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.m_toolbar, "m_toolbar");
            // 
            // m_filterFavoritesCheckItem
            // 
            resources.ApplyResources(this.m_filterFavoritesCheckItem, "m_filterFavoritesCheckItem");
            this.m_filterFavoritesCheckItem.Id = 0;
            this.m_filterFavoritesCheckItem.Name = "m_filterFavoritesCheckItem";
            this.m_filterFavoritesCheckItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.m_filterFavoritesCheckItem_CheckedChanged);
            // 
            // m_editFavoritesButton
            // 
            resources.ApplyResources(this.m_editFavoritesButton, "m_editFavoritesButton");
            this.m_editFavoritesButton.Id = 3;
            this.m_editFavoritesButton.Name = "m_editFavoritesButton";
            this.m_editFavoritesButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_editFavoritesButton_ItemClick);
            // 
            // m_searchCheckItem
            // 
            this.m_searchCheckItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            resources.ApplyResources(this.m_searchCheckItem, "m_searchCheckItem");
            this.m_searchCheckItem.Id = 4;
            this.m_searchCheckItem.Name = "m_searchCheckItem";
            // 
            // barDockControl1
            // 
            this.barDockControl1.CausesValidation = false;
            resources.ApplyResources(this.barDockControl1, "barDockControl1");
            this.barDockControl1.Manager = this.barManager1;
            // 
            // barDockControl2
            // 
            this.barDockControl2.CausesValidation = false;
            resources.ApplyResources(this.barDockControl2, "barDockControl2");
            this.barDockControl2.Manager = this.barManager1;
            // 
            // barDockControl3
            // 
            this.barDockControl3.CausesValidation = false;
            resources.ApplyResources(this.barDockControl3, "barDockControl3");
            this.barDockControl3.Manager = this.barManager1;
            // 
            // barDockControl4
            // 
            this.barDockControl4.CausesValidation = false;
            resources.ApplyResources(this.barDockControl4, "barDockControl4");
            this.barDockControl4.Manager = this.barManager1;
            // 
            // SystemSnippetsControl
            // 
            this.Controls.Add(this.barDockControl3);
            this.Controls.Add(this.barDockControl4);
            this.Controls.Add(this.barDockControl2);
            this.Controls.Add(this.barDockControl1);
            this.Name = "SystemSnippetsControl";
            this.Controls.SetChildIndex(this.barDockControl1, 0);
            this.Controls.SetChildIndex(this.barDockControl2, 0);
            this.Controls.SetChildIndex(this.barDockControl4, 0);
            this.Controls.SetChildIndex(this.barDockControl3, 0);
            this.SnippetsSystemContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
 
	    #endregion
	}
}
