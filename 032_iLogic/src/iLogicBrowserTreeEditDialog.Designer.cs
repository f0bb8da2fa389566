namespace iLogic;

[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
internal partial class IlogicBrowserTreeEditDialog
{
    [global::System.Diagnostics.DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
        if (disposing && components is not null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    // NOTE: The following procedure is required by the Windows Form Designer
    // It can be modified using the Windows Form Designer.
    // Do not modify it using the code editor.
    [global::System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
        components = new global::System.ComponentModel.Container();
        global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(IlogicBrowserTreeEditDialog));
        this.TableLayoutPanel2 = new global::System.Windows.Forms.TableLayoutPanel();
        this.buttonPanel = new global::System.Windows.Forms.TableLayoutPanel();
        this.Cancel_Button = new global::System.Windows.Forms.Button();
        this.Cancel_Button.Click += new global::System.EventHandler(Cancel_Button_Click);
        this.OK_Button = new global::System.Windows.Forms.Button();
        this.OK_Button.Click += new global::System.EventHandler(OK_Button_Click);
        this.ButtonRefresh = new global::System.Windows.Forms.Button();
        this.ButtonRefresh.Click += new global::System.EventHandler(ButtonRefresh_Click);
        this.TabRuleSource = new global::DevExpress.XtraTab.XtraTabControl();
        this.TabInternalRules = new global::DevExpress.XtraTab.XtraTabPage();
        this.TreeViewInternal = new Autodesk.iLogic.CommonUI.UI.CommonTreeList();
        this.treeListInternalColumn1 = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
        this.TabGeometry = new global::DevExpress.XtraTab.XtraTabPage();
        this.TreeViewGeom = new Autodesk.iLogic.CommonUI.UI.CommonTreeList();
        this.treeListGeometryColumn1 = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
        this.toolTipControllerGeom = new global::DevExpress.Utils.ToolTipController(components);
        this.tabInternalForms = new global::DevExpress.XtraTab.XtraTabPage();
        this.tabGlobalForms = new global::DevExpress.XtraTab.XtraTabPage();
        this.TabExternal = new global::DevExpress.XtraTab.XtraTabPage();
        this.TreeViewExternal = new Autodesk.iLogic.CommonUI.UI.CommonTreeList();
        this.treeListExternalColumn1 = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
        this.toolTipControllerExternal = new global::DevExpress.Utils.ToolTipController(components);
        this.HelpProvider1 = new global::System.Windows.Forms.HelpProvider();
        this.helpIcon = new global::System.Windows.Forms.PictureBox();
        this.helpIcon.Click += new global::System.EventHandler(helpIcon_Click);
        this.label1 = new global::System.Windows.Forms.Label();
        this.titleTableLayoutPanel = new global::System.Windows.Forms.TableLayoutPanel();
        this.titleTableLayoutPanel.Resize += new global::System.EventHandler(OnTitleResize);
        this.toolTip1 = new global::System.Windows.Forms.ToolTip(components);
        this.behaviorManager1 = new global::DevExpress.Utils.Behaviors.BehaviorManager(components);
        this.dragDropEventsInternal = new global::DevExpress.Utils.DragDrop.DragDropEvents(components);
        this.dragDropEventsInternal.DragOver += new global::DevExpress.Utils.DragDrop.DragOverEventHandler(dragDropEventsInternal_DragOver);
        this.dragDropEventsInternal.BeginDragDrop += new global::DevExpress.Utils.DragDrop.BeginDragDropEventHandler(dragDropEventsInternal_BeginDragDrop);
        this.dragDropEventsInternal.EndDragDrop += new global::DevExpress.Utils.DragDrop.EndDragDropEventHandler(dragDropEventsInternal_EndDragDrop);
        this.dragDropEventsGeom = new global::DevExpress.Utils.DragDrop.DragDropEvents(components);
        this.dragDropEventsGeom.DragOver += new global::DevExpress.Utils.DragDrop.DragOverEventHandler(dragDropEventsGeom_DragOver);
        this.dragDropEventsGeom.BeginDragDrop += new global::DevExpress.Utils.DragDrop.BeginDragDropEventHandler(dragDropEventsGeom_BeginDragDrop);
        this.dragDropEventsGeom.EndDragDrop += new global::DevExpress.Utils.DragDrop.EndDragDropEventHandler(dragDropEventsGeom_EndDragDrop);
        this.TableLayoutPanel2.SuspendLayout();
        this.buttonPanel.SuspendLayout();
        ((global::System.ComponentModel.ISupportInitialize)this.TabRuleSource).BeginInit();
        this.TabRuleSource.SuspendLayout();
        this.TabInternalRules.SuspendLayout();
        ((global::System.ComponentModel.ISupportInitialize)this.TreeViewInternal).BeginInit();
        this.TabGeometry.SuspendLayout();
        ((global::System.ComponentModel.ISupportInitialize)this.TreeViewGeom).BeginInit();
        this.TabExternal.SuspendLayout();
        ((global::System.ComponentModel.ISupportInitialize)this.TreeViewExternal).BeginInit();
        ((global::System.ComponentModel.ISupportInitialize)this.helpIcon).BeginInit();
        this.titleTableLayoutPanel.SuspendLayout();
        ((global::System.ComponentModel.ISupportInitialize)this.behaviorManager1).BeginInit();
        this.SuspendLayout();
        // 
        // TableLayoutPanel2
        // 
        resources.ApplyResources(this.TableLayoutPanel2, "TableLayoutPanel2");
        this.TableLayoutPanel2.Controls.Add(this.buttonPanel, 0, 1);
        this.TableLayoutPanel2.Controls.Add(this.TabRuleSource, 0, 0);
        this.TableLayoutPanel2.Name = "TableLayoutPanel2";
        this.HelpProvider1.SetShowHelp(this.TableLayoutPanel2, (bool)resources.GetObject("TableLayoutPanel2.ShowHelp"));
        // 
        // buttonPanel
        // 
        resources.ApplyResources(this.buttonPanel, "buttonPanel");
        this.buttonPanel.Controls.Add(this.Cancel_Button, 2, 0);
        this.buttonPanel.Controls.Add(this.OK_Button, 1, 0);
        this.buttonPanel.Controls.Add(this.ButtonRefresh, 0, 0);
        this.buttonPanel.Name = "buttonPanel";
        this.HelpProvider1.SetShowHelp(this.buttonPanel, (bool)resources.GetObject("buttonPanel.ShowHelp"));
        // 
        // Cancel_Button
        // 
        resources.ApplyResources(this.Cancel_Button, "Cancel_Button");
        this.Cancel_Button.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
        this.Cancel_Button.Name = "Cancel_Button";
        this.HelpProvider1.SetShowHelp(this.Cancel_Button, (bool)resources.GetObject("Cancel_Button.ShowHelp"));
        // 
        // OK_Button
        // 
        resources.ApplyResources(this.OK_Button, "OK_Button");
        this.OK_Button.Name = "OK_Button";
        this.HelpProvider1.SetShowHelp(this.OK_Button, (bool)resources.GetObject("OK_Button.ShowHelp"));
        // 
        // ButtonRefresh
        // 
        resources.ApplyResources(this.ButtonRefresh, "ButtonRefresh");
        this.ButtonRefresh.Name = "ButtonRefresh";
        this.HelpProvider1.SetShowHelp(this.ButtonRefresh, (bool)resources.GetObject("ButtonRefresh.ShowHelp"));
        this.toolTip1.SetToolTip(this.ButtonRefresh, resources.GetString("ButtonRefresh.ToolTip"));
        this.ButtonRefresh.UseVisualStyleBackColor = true;
        // 
        // TabRuleSource
        // 
        resources.ApplyResources(this.TabRuleSource, "TabRuleSource");
        this.TabRuleSource.Name = "TabRuleSource";
        this.TabRuleSource.SelectedTabPage = this.TabInternalRules;
        this.HelpProvider1.SetShowHelp(this.TabRuleSource, (bool)resources.GetObject("TabRuleSource.ShowHelp"));
        this.TabRuleSource.TabPages.AddRange(new global::DevExpress.XtraTab.XtraTabPage[] { this.TabInternalRules, this.TabGeometry, this.tabInternalForms, this.tabGlobalForms, this.TabExternal });
        this.TabRuleSource.KeyDown += new global::System.Windows.Forms.KeyEventHandler(TabRuleSource_KeyDown);
        // 
        // TabInternalRules
        // 
        this.TabInternalRules.Controls.Add(this.TreeViewInternal);
        resources.ApplyResources(this.TabInternalRules, "TabInternalRules");
        this.TabInternalRules.Name = "TabInternalRules";
        this.HelpProvider1.SetShowHelp(this.TabInternalRules, (bool)resources.GetObject("TabInternalRules.ShowHelp"));
        this.toolTip1.SetToolTip(this.TabInternalRules, resources.GetString("TabInternalRules.ToolTip"));
        // 
        // TreeViewInternal
        // 
        this.behaviorManager1.SetBehaviors(this.TreeViewInternal, new global::DevExpress.Utils.Behaviors.Behavior[] { global::DevExpress.Utils.DragDrop.DragDropBehavior.Create(typeof(global::DevExpress.XtraTreeList.TreeListDragDropSource), true, true, true, true, this.dragDropEventsInternal) });
        this.TreeViewInternal.BorderStyle = global::DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.TreeViewInternal.Columns.AddRange(new global::DevExpress.XtraTreeList.Columns.TreeListColumn[] { this.treeListInternalColumn1 });
        resources.ApplyResources(this.TreeViewInternal, "TreeViewInternal");
        this.TreeViewInternal.Name = "TreeViewInternal";
        this.TreeViewInternal.OptionsBehavior.AllowExpandOnDblClick = false;
        this.TreeViewInternal.OptionsBehavior.EditorShowMode = global::DevExpress.XtraTreeList.TreeListEditorShowMode.Click;
        this.TreeViewInternal.OptionsCustomization.AllowQuickHideColumns = false;
        this.TreeViewInternal.OptionsMenu.EnableColumnMenu = false;
        this.TreeViewInternal.OptionsView.ShowButtons = false;
        this.TreeViewInternal.OptionsView.ShowColumns = false;
        this.TreeViewInternal.OptionsView.ShowHorzLines = false;
        this.TreeViewInternal.OptionsView.ShowIndicator = false;
        this.TreeViewInternal.OptionsView.ShowRoot = false;
        this.TreeViewInternal.OptionsView.ShowTreeLines = global::DevExpress.Utils.DefaultBoolean.False;
        this.TreeViewInternal.OptionsView.ShowVertLines = false;
        this.TreeViewInternal.OptionsView.TreeLineStyle = global::DevExpress.XtraTreeList.LineStyle.Percent50;
        this.TreeViewInternal.ReorderEnabled = false;
        this.TreeViewInternal.SelectedNode = null;
        this.TreeViewInternal.OptionsSelection.MultiSelect = true;
        this.TreeViewInternal.OptionsDragAndDrop.CanCloneNodesOnDrop = false;
        this.HelpProvider1.SetShowHelp(this.TreeViewInternal, (bool)resources.GetObject("TreeViewInternal.ShowHelp"));
        this.TreeViewInternal.ShowingEditor += new global::System.ComponentModel.CancelEventHandler(TreeViewInternal_ShowingEditor);
        this.TreeViewInternal.DoubleClick += new global::System.EventHandler(TreeView1_DoubleClick);
        this.TreeViewInternal.KeyDown += new global::System.Windows.Forms.KeyEventHandler(TreeViewInternal_KeyDown);
        this.TreeViewInternal.ValidatingEditor += new global::DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(TreeViewInternal_ValidatingEditor);
        this.TreeViewInternal.LikeBrowserTree = true;
        // 
        // treeListInternalColumn1
        // 
        resources.ApplyResources(this.treeListInternalColumn1, "treeListInternalColumn1");
        this.treeListInternalColumn1.FieldName = "treeListInternalColumn1";
        this.treeListInternalColumn1.Name = "treeListInternalColumn1";
        // 
        // TabGeometry
        // 
        this.TabGeometry.Controls.Add(this.TreeViewGeom);
        this.TabGeometry.Name = "TabGeometry";
        resources.ApplyResources(this.TabGeometry, "TabGeometry");
        // 
        // TreeViewGeom
        // 
        this.behaviorManager1.SetBehaviors(this.TreeViewGeom, new global::DevExpress.Utils.Behaviors.Behavior[] { global::DevExpress.Utils.DragDrop.DragDropBehavior.Create(typeof(global::DevExpress.XtraTreeList.TreeListDragDropSource), true, true, true, true, this.dragDropEventsGeom) });
        this.TreeViewGeom.BorderStyle = global::DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.TreeViewGeom.Columns.AddRange(new global::DevExpress.XtraTreeList.Columns.TreeListColumn[] { this.treeListGeometryColumn1 });
        resources.ApplyResources(this.TreeViewGeom, "TreeViewGeom");
        this.TreeViewGeom.Name = "TreeViewGeom";
        this.TreeViewGeom.OptionsBehavior.AllowExpandOnDblClick = false;
        this.TreeViewGeom.OptionsBehavior.Editable = false;
        this.TreeViewGeom.OptionsCustomization.AllowFilter = false;
        this.TreeViewGeom.OptionsCustomization.AllowQuickHideColumns = false;
        this.TreeViewGeom.OptionsMenu.EnableColumnMenu = false;
        this.TreeViewGeom.OptionsView.ShowButtons = false;
        this.TreeViewGeom.OptionsView.ShowColumns = false;
        this.TreeViewGeom.OptionsView.ShowHorzLines = false;
        this.TreeViewGeom.OptionsView.ShowIndicator = false;
        this.TreeViewGeom.OptionsView.ShowRoot = false;
        this.TreeViewGeom.OptionsView.ShowVertLines = false;
        this.TreeViewGeom.OptionsView.TreeLineStyle = global::DevExpress.XtraTreeList.LineStyle.Percent50;
        this.TreeViewGeom.ReorderEnabled = false;
        this.TreeViewGeom.SelectedNode = null;
        this.TreeViewGeom.OptionsSelection.MultiSelect = true;
        this.TreeViewGeom.OptionsDragAndDrop.CanCloneNodesOnDrop = false;
        this.HelpProvider1.SetShowHelp(this.TreeViewGeom, (bool)resources.GetObject("TreeViewGeom.ShowHelp"));
        this.TreeViewGeom.ToolTipController = this.toolTipControllerGeom;
        this.TreeViewGeom.NodeCellStyle += new global::DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(TreeViewGeom_NodeCellStyle);
        this.TreeViewGeom.KeyDown += new global::System.Windows.Forms.KeyEventHandler(TreeViewGeom_KeyDown);
        this.TreeViewGeom.MouseDown += new global::System.Windows.Forms.MouseEventHandler(TreeViewGeom_MouseDown);
        this.TreeViewGeom.MouseClick += new global::System.Windows.Forms.MouseEventHandler(TreeView_NodeMouseClick);
        this.TreeViewGeom.SelectionChanged += new global::System.EventHandler(TreeView_SelectionChanged);
        // 
        // treeListGeometryColumn1
        // 
        resources.ApplyResources(this.treeListGeometryColumn1, "treeListGeometryColumn1");
        this.treeListGeometryColumn1.FieldName = "treeListGeometryColumn1";
        this.treeListGeometryColumn1.Name = "treeListGeometryColumn1";
        // 
        // toolTipControllerGeom
        // 
        this.toolTipControllerGeom.GetActiveObjectInfo += new global::DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(toolTipControllerGeom_GetActiveObjectInfo);
        // 
        // tabInternalForms
        // 
        this.tabInternalForms.Name = "tabInternalForms";
        resources.ApplyResources(this.tabInternalForms, "tabInternalForms");
        this.HelpProvider1.SetShowHelp(this.tabInternalForms, (bool)resources.GetObject("tabInternalForms.ShowHelp"));
        // 
        // tabGlobalForms
        // 
        this.tabGlobalForms.Name = "tabGlobalForms";
        resources.ApplyResources(this.tabGlobalForms, "tabGlobalForms");
        this.HelpProvider1.SetShowHelp(this.tabGlobalForms, (bool)resources.GetObject("tabGlobalForms.ShowHelp"));
        // 
        // TabExternal
        // 
        this.TabExternal.Controls.Add(this.TreeViewExternal);
        resources.ApplyResources(this.TabExternal, "TabExternal");
        this.TabExternal.Name = "TabExternal";
        this.HelpProvider1.SetShowHelp(this.TabExternal, (bool)resources.GetObject("TabExternal.ShowHelp"));
        this.toolTip1.SetToolTip(this.TabExternal, resources.GetString("TabExternal.ToolTip"));
        // 
        // TreeViewExternal
        // 
        this.TreeViewExternal.BorderStyle = global::DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.TreeViewExternal.Columns.AddRange(new global::DevExpress.XtraTreeList.Columns.TreeListColumn[] { this.treeListExternalColumn1 });
        resources.ApplyResources(this.TreeViewExternal, "TreeViewExternal");
        this.TreeViewExternal.Name = "TreeViewExternal";
        this.TreeViewExternal.OptionsBehavior.Editable = false;
        this.TreeViewExternal.OptionsCustomization.AllowFilter = false;
        this.TreeViewExternal.OptionsCustomization.AllowQuickHideColumns = false;
        this.TreeViewExternal.OptionsMenu.EnableColumnMenu = false;
        this.TreeViewExternal.OptionsView.ShowColumns = false;
        this.TreeViewExternal.OptionsView.ShowHorzLines = false;
        this.TreeViewExternal.OptionsView.ShowIndicator = false;
        this.TreeViewExternal.OptionsView.ShowTreeLines = global::DevExpress.Utils.DefaultBoolean.False;
        this.TreeViewExternal.OptionsView.ShowVertLines = false;
        this.TreeViewExternal.OptionsView.TreeLineStyle = global::DevExpress.XtraTreeList.LineStyle.Percent50;
        this.TreeViewExternal.ReorderEnabled = false;
        this.TreeViewExternal.SelectedNode = null;
        this.HelpProvider1.SetShowHelp(this.TreeViewExternal, (bool)resources.GetObject("TreeViewExternal.ShowHelp"));
        this.TreeViewExternal.ToolTipController = this.toolTipControllerExternal;
        this.TreeViewExternal.AfterExpand += new global::DevExpress.XtraTreeList.NodeEventHandler(TreeViewExternal_AfterExpand);
        this.TreeViewExternal.AfterCollapse += new global::DevExpress.XtraTreeList.NodeEventHandler(TreeViewExternal_AfterCollapse);
        this.TreeViewExternal.KeyDown += new global::System.Windows.Forms.KeyEventHandler(TreeViewExternal_KeyDown);
        this.TreeViewExternal.CustomColumnSort += new global::DevExpress.XtraTreeList.CustomColumnSortEventHandler(TreeViewExternal_CustomColumnSort);
        // 
        // treeListExternalColumn1
        // 
        resources.ApplyResources(this.treeListExternalColumn1, "treeListExternalColumn1");
        this.treeListExternalColumn1.FieldName = "treeListExternalColumn1";
        this.treeListExternalColumn1.Name = "treeListExternalColumn1";
        this.treeListExternalColumn1.SortMode = global::DevExpress.XtraGrid.ColumnSortMode.Custom;
        // 
        // toolTipControllerExternal
        // 
        this.toolTipControllerExternal.GetActiveObjectInfo += new global::DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(toolTipControllerExternal_GetActiveObjectInfo);
        // 
        // helpIcon
        // 
        resources.ApplyResources(this.helpIcon, "helpIcon");
        this.helpIcon.Name = "helpIcon";
        this.HelpProvider1.SetShowHelp(this.helpIcon, (bool)resources.GetObject("helpIcon.ShowHelp"));
        this.helpIcon.TabStop = false;
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
        this.label1.ForeColor = global::System.Drawing.Color.FromArgb(88, 88, 88);
        this.label1.Name = "label1";
        this.HelpProvider1.SetShowHelp(this.label1, (bool)resources.GetObject("label1.ShowHelp"));
        // 
        // titleTableLayoutPanel
        // 
        this.titleTableLayoutPanel.BackColor = global::System.Drawing.Color.FromArgb(246, 246, 246);
        resources.ApplyResources(this.titleTableLayoutPanel, "titleTableLayoutPanel");
        this.titleTableLayoutPanel.Controls.Add(this.helpIcon, 1, 0);
        this.titleTableLayoutPanel.Controls.Add(this.label1, 0, 0);
        this.titleTableLayoutPanel.Name = "titleTableLayoutPanel";
        this.HelpProvider1.SetShowHelp(this.titleTableLayoutPanel, (bool)resources.GetObject("titleTableLayoutPanel.ShowHelp"));
        // 
        // IlogicBrowserTreeEditDialog
        // 
        this.AcceptButton = this.OK_Button;
        this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.None;
        this.CancelButton = this.Cancel_Button;
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.TableLayoutPanel2);
        this.Controls.Add(this.titleTableLayoutPanel);
        this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.None;
        this.HelpButton = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "IlogicBrowserTreeEditDialog";
        this.HelpProvider1.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
        this.ShowInTaskbar = false;
        this.SizeGripStyle = global::System.Windows.Forms.SizeGripStyle.Show;
        this.TableLayoutPanel2.ResumeLayout(false);
        this.buttonPanel.ResumeLayout(false);
        this.buttonPanel.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)this.TabRuleSource).EndInit();
        this.TabRuleSource.ResumeLayout(false);
        this.TabInternalRules.ResumeLayout(false);
        ((global::System.ComponentModel.ISupportInitialize)this.TreeViewInternal).EndInit();
        this.TabGeometry.ResumeLayout(false);
        ((global::System.ComponentModel.ISupportInitialize)this.TreeViewGeom).EndInit();
        this.TabExternal.ResumeLayout(false);
        ((global::System.ComponentModel.ISupportInitialize)this.TreeViewExternal).EndInit();
        ((global::System.ComponentModel.ISupportInitialize)this.helpIcon).EndInit();
        this.titleTableLayoutPanel.ResumeLayout(false);
        this.titleTableLayoutPanel.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)this.behaviorManager1).EndInit();
        this.ResumeLayout(false);
    }

    internal global::System.Windows.Forms.TableLayoutPanel TableLayoutPanel2;
    internal Autodesk.iLogic.CommonUI.UI.CommonTreeList TreeViewInternal;
    internal global::System.Windows.Forms.HelpProvider HelpProvider1;
    internal global::DevExpress.XtraTab.XtraTabControl TabRuleSource;
    internal global::DevExpress.XtraTab.XtraTabPage TabInternalRules;
    internal global::DevExpress.XtraTab.XtraTabPage TabExternal;
    internal Autodesk.iLogic.CommonUI.UI.CommonTreeList TreeViewExternal;
    private global::System.ComponentModel.IContainer components;
    private global::System.Windows.Forms.ToolTip toolTip1;
    internal global::System.Windows.Forms.TableLayoutPanel buttonPanel;
    internal global::System.Windows.Forms.Button Cancel_Button;
    internal global::System.Windows.Forms.Button OK_Button;
    internal global::System.Windows.Forms.Button ButtonRefresh;
    private global::System.Windows.Forms.Label label1;
    private global::System.Windows.Forms.PictureBox helpIcon;
    private global::DevExpress.XtraTab.XtraTabPage tabInternalForms;
    private global::DevExpress.XtraTab.XtraTabPage tabGlobalForms;
    private global::System.Windows.Forms.TableLayoutPanel titleTableLayoutPanel;
    private global::DevExpress.XtraTab.XtraTabPage TabGeometry;
    private Autodesk.iLogic.CommonUI.UI.CommonTreeList TreeViewGeom;
    private global::DevExpress.XtraTreeList.Columns.TreeListColumn treeListInternalColumn1;
    private global::DevExpress.XtraTreeList.Columns.TreeListColumn treeListGeometryColumn1;
    private global::DevExpress.XtraTreeList.Columns.TreeListColumn treeListExternalColumn1;
    private global::DevExpress.Utils.Behaviors.BehaviorManager behaviorManager1;
    private global::DevExpress.Utils.DragDrop.DragDropEvents dragDropEventsInternal;
    private global::DevExpress.Utils.DragDrop.DragDropEvents dragDropEventsGeom;
    private global::DevExpress.Utils.ToolTipController toolTipControllerExternal;
    private global::DevExpress.Utils.ToolTipController toolTipControllerGeom;
}
