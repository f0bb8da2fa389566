namespace iLogic.Controls;

partial class SnippetsControl
{
    private System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SnippetsControl));
        this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
        this.snippetsTree = new Autodesk.iLogic.CommonUI.UI.CommonTreeList();
        this.snippetsTreeColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
        ((System.ComponentModel.ISupportInitialize)(this.snippetsTree)).BeginInit();
        this.SuspendLayout();
        // 
        // toolTipController1
        // 
        this.toolTipController1.AutoPopDelay = 10000;
        this.toolTipController1.InitialDelay = 250;
        // 
        // snippetsTree
        // 
        this.snippetsTree.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.snippetsTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.snippetsTreeColumn1});
        resources.ApplyResources(this.snippetsTree, "snippetsTree");
        this.snippetsTree.Name = "snippetsTree";
        this.snippetsTree.ReorderEnabled = false;
        this.snippetsTree.SelectedNode = null;
        // 
        // snippetsTreeColumn1
        // 
        resources.ApplyResources(this.snippetsTreeColumn1, "snippetsTreeColumn1");
        this.snippetsTreeColumn1.FieldName = "Name";
        this.snippetsTreeColumn1.Name = "snippetsTreeColumn1";
        // 
        // SnippetsControl
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.Controls.Add(this.snippetsTree);
        this.Name = "SnippetsControl";
        ((System.ComponentModel.ISupportInitialize)(this.snippetsTree)).EndInit();
        this.ResumeLayout(false);
    }

    protected internal DevExpress.Utils.ToolTipController toolTipController1;
    protected internal DevExpress.XtraTreeList.Columns.TreeListColumn snippetsTreeColumn1;
    protected internal Autodesk.iLogic.CommonUI.UI.CommonTreeList snippetsTree;
}
