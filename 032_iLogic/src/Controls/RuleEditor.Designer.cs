namespace iLogic.Controls;

partial class RuleEditor
{
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuleEditor));
        this.toolStrip1 = new Autodesk.iLogic.CommonUI.UI.CommonToolStrip();
        this.printToolStripButton = new System.Windows.Forms.ToolStripButton();
        this.cutToolStripButton = new System.Windows.Forms.ToolStripButton();
        this.copyToolStripButton = new System.Windows.Forms.ToolStripButton();
        this.pasteToolStripButton = new System.Windows.Forms.ToolStripButton();
        this.undoToolStripButton = new System.Windows.Forms.ToolStripButton();
        this.redoToolStripButton = new System.Windows.Forms.ToolStripButton();
        this.indentToolStripButton = new System.Windows.Forms.ToolStripButton();
        this.outdentToolStripButton = new System.Windows.Forms.ToolStripButton();
        this.commentToolStripButton = new System.Windows.Forms.ToolStripButton();
        this.uncommentToolStripButton = new System.Windows.Forms.ToolStripButton();
        this.ifThenEndIfToolStripSplitButton = new System.Windows.Forms.ToolStripSplitButton();
        this.ifThenEndIfToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.elseIfThenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.elseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.keywordsToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
        this.operatorsToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
        this.headerVisibilityButton = new System.Windows.Forms.ToolStripButton();
        this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
        this.helpToolStripButton = new System.Windows.Forms.ToolStripButton();
        this.statusStrip1 = new System.Windows.Forms.StatusStrip();
        this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
        this.headerStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
        this.lineNumberStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
        this.columnNumberStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
        this.seRuleEditorHost = new Autodesk.iLogic.CommonUI.UI.CommonElementHost();
        this.seRuleEditorWpf1 = new SERuleEditorWpf();
        toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
        System.Windows.Forms.ToolStripSeparator toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
        System.Windows.Forms.ToolStripSeparator toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
        System.Windows.Forms.ToolStripSeparator toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
        System.Windows.Forms.ToolStripSeparator toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        System.Windows.Forms.ToolStripSeparator toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
        this.toolStrip1.SuspendLayout();
        this.statusStrip1.SuspendLayout();
        this.SuspendLayout();
        // 
        // toolStripSeparator
        // 
        toolStripSeparator.Name = "toolStripSeparator";
        resources.ApplyResources(toolStripSeparator, "toolStripSeparator");
        // 
        // toolStripSeparator3
        // 
        toolStripSeparator3.Name = "toolStripSeparator3";
        resources.ApplyResources(toolStripSeparator3, "toolStripSeparator3");
        // 
        // toolStripSeparator4
        // 
        toolStripSeparator4.Name = "toolStripSeparator4";
        resources.ApplyResources(toolStripSeparator4, "toolStripSeparator4");
        // 
        // toolStripSeparator5
        // 
        toolStripSeparator5.Name = "toolStripSeparator5";
        resources.ApplyResources(toolStripSeparator5, "toolStripSeparator5");
        // 
        // toolStripSeparator1
        // 
        toolStripSeparator1.Name = "toolStripSeparator1";
        resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
        // 
        // toolStripSeparator2
        // 
        toolStripSeparator2.Name = "toolStripSeparator2";
        resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
        // 
        // toolStrip1
        // 
        this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printToolStripButton,
            toolStripSeparator,
            this.cutToolStripButton,
            this.copyToolStripButton,
            this.pasteToolStripButton,
            toolStripSeparator3,
            this.undoToolStripButton,
            this.redoToolStripButton,
            toolStripSeparator4,
            this.indentToolStripButton,
            this.outdentToolStripButton,
            toolStripSeparator5,
            this.commentToolStripButton,
            this.uncommentToolStripButton,
            toolStripSeparator1,
            this.ifThenEndIfToolStripSplitButton,
            this.keywordsToolStripDropDownButton,
            this.operatorsToolStripDropDownButton,
            toolStripSeparator2,
            this.headerVisibilityButton,
            this.toolStripSeparator6,
            this.helpToolStripButton});
        resources.ApplyResources(this.toolStrip1, "toolStrip1");
        this.toolStrip1.Name = "toolStrip1";
        this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
        // 
        // printToolStripButton
        // 
        this.printToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        resources.ApplyResources(this.printToolStripButton, "printToolStripButton");
        this.printToolStripButton.Name = "printToolStripButton";
        this.printToolStripButton.Click += new System.EventHandler(this.printToolStripButton_Click);
        // 
        // cutToolStripButton
        // 
        this.cutToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        resources.ApplyResources(this.cutToolStripButton, "cutToolStripButton");
        this.cutToolStripButton.Name = "cutToolStripButton";
        this.cutToolStripButton.Click += new System.EventHandler(this.cutToolStripButton_Click);
        // 
        // copyToolStripButton
        // 
        this.copyToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        resources.ApplyResources(this.copyToolStripButton, "copyToolStripButton");
        this.copyToolStripButton.Name = "copyToolStripButton";
        this.copyToolStripButton.Click += new System.EventHandler(this.copyToolStripButton_Click);
        // 
        // pasteToolStripButton
        // 
        this.pasteToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        resources.ApplyResources(this.pasteToolStripButton, "pasteToolStripButton");
        this.pasteToolStripButton.Name = "pasteToolStripButton";
        this.pasteToolStripButton.Click += new System.EventHandler(this.pasteToolStripButton_Click);
        // 
        // undoToolStripButton
        // 
        this.undoToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        resources.ApplyResources(this.undoToolStripButton, "undoToolStripButton");
        this.undoToolStripButton.Name = "undoToolStripButton";
        this.undoToolStripButton.Click += new System.EventHandler(this.undoToolStripButton_Click);
        // 
        // redoToolStripButton
        // 
        this.redoToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        resources.ApplyResources(this.redoToolStripButton, "redoToolStripButton");
        this.redoToolStripButton.Name = "redoToolStripButton";
        this.redoToolStripButton.Click += new System.EventHandler(this.redoToolStripButton_Click);
        // 
        // indentToolStripButton
        // 
        this.indentToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        resources.ApplyResources(this.indentToolStripButton, "indentToolStripButton");
        this.indentToolStripButton.Name = "indentToolStripButton";
        this.indentToolStripButton.Click += new System.EventHandler(this.indentToolStripButton_Click);
        // 
        // outdentToolStripButton
        // 
        this.outdentToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        resources.ApplyResources(this.outdentToolStripButton, "outdentToolStripButton");
        this.outdentToolStripButton.Name = "outdentToolStripButton";
        this.outdentToolStripButton.Click += new System.EventHandler(this.outdentToolStripButton_Click);
        // 
        // commentToolStripButton
        // 
        this.commentToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        resources.ApplyResources(this.commentToolStripButton, "commentToolStripButton");
        this.commentToolStripButton.Name = "commentToolStripButton";
        this.commentToolStripButton.Click += new System.EventHandler(this.commentToolStripButton_Click);
        // 
        // uncommentToolStripButton
        // 
        this.uncommentToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        resources.ApplyResources(this.uncommentToolStripButton, "uncommentToolStripButton");
        this.uncommentToolStripButton.Name = "uncommentToolStripButton";
        this.uncommentToolStripButton.Click += new System.EventHandler(this.uncommentToolStripButton_Click);
        // 
        // ifThenEndIfToolStripSplitButton
        // 
        this.ifThenEndIfToolStripSplitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.ifThenEndIfToolStripSplitButton.DoubleClickEnabled = true;
        this.ifThenEndIfToolStripSplitButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ifThenEndIfToolStripMenuItem,
            this.elseIfThenToolStripMenuItem,
            this.elseToolStripMenuItem});
        resources.ApplyResources(this.ifThenEndIfToolStripSplitButton, "ifThenEndIfToolStripSplitButton");
        this.ifThenEndIfToolStripSplitButton.Name = "ifThenEndIfToolStripSplitButton";
        this.ifThenEndIfToolStripSplitButton.ButtonClick += new System.EventHandler(this.ifThenEndIfToolStripSplitButton_ButtonClick);
        // 
        // ifThenEndIfToolStripMenuItem
        // 
        this.ifThenEndIfToolStripMenuItem.Name = "ifThenEndIfToolStripMenuItem";
        resources.ApplyResources(this.ifThenEndIfToolStripMenuItem, "ifThenEndIfToolStripMenuItem");
        this.ifThenEndIfToolStripMenuItem.Click += new System.EventHandler(this.ifThenEndIfToolStripMenuItem_Click);
        // 
        // elseIfThenToolStripMenuItem
        // 
        this.elseIfThenToolStripMenuItem.Name = "elseIfThenToolStripMenuItem";
        resources.ApplyResources(this.elseIfThenToolStripMenuItem, "elseIfThenToolStripMenuItem");
        this.elseIfThenToolStripMenuItem.Click += new System.EventHandler(this.elseIfThenToolStripMenuItem_Click);
        // 
        // elseToolStripMenuItem
        // 
        this.elseToolStripMenuItem.Name = "elseToolStripMenuItem";
        resources.ApplyResources(this.elseToolStripMenuItem, "elseToolStripMenuItem");
        this.elseToolStripMenuItem.Click += new System.EventHandler(this.elseToolStripMenuItem_Click);
        // 
        // keywordsToolStripDropDownButton
        // 
        this.keywordsToolStripDropDownButton.AutoToolTip = false;
        this.keywordsToolStripDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        resources.ApplyResources(this.keywordsToolStripDropDownButton, "keywordsToolStripDropDownButton");
        this.keywordsToolStripDropDownButton.Name = "keywordsToolStripDropDownButton";
        this.keywordsToolStripDropDownButton.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.keywordsToolStripDropDownButton_DropDownItemClicked);
        // 
        // operatorsToolStripDropDownButton
        // 
        this.operatorsToolStripDropDownButton.AutoToolTip = false;
        this.operatorsToolStripDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        resources.ApplyResources(this.operatorsToolStripDropDownButton, "operatorsToolStripDropDownButton");
        this.operatorsToolStripDropDownButton.Name = "operatorsToolStripDropDownButton";
        this.operatorsToolStripDropDownButton.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.operatorsToolStripDropDownButton_DropDownItemClicked);
        // 
        // headerVisibilityButton
        // 
        this.headerVisibilityButton.CheckOnClick = true;
        this.headerVisibilityButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        resources.ApplyResources(this.headerVisibilityButton, "headerVisibilityButton");
        this.headerVisibilityButton.Name = "headerVisibilityButton";
        this.headerVisibilityButton.CheckedChanged += new System.EventHandler(this.headerVisibilityButton_CheckedChanged);
        // 
        // toolStripSeparator6
        // 
        this.toolStripSeparator6.Name = "toolStripSeparator6";
        resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
        // 
        // helpToolStripButton
        // 
        this.helpToolStripButton.AutoToolTip = false;
        this.helpToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.helpToolStripButton.Name = "helpToolStripButton";
        resources.ApplyResources(this.helpToolStripButton, "helpToolStripButton");
        this.helpToolStripButton.Click += new System.EventHandler(this.helpToolStripButton_Click);
        // 
        // statusStrip1
        // 
        this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.headerStatusLabel,
            this.lineNumberStatusLabel,
            this.columnNumberStatusLabel});
        resources.ApplyResources(this.statusStrip1, "statusStrip1");
        this.statusStrip1.Name = "statusStrip1";
        this.statusStrip1.SizingGrip = false;
        // 
        // toolStripStatusLabel1
        // 
        resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
        this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
        this.toolStripStatusLabel1.Spring = true;
        // 
        // headerStatusLabel
        // 
        this.headerStatusLabel.Name = "headerStatusLabel";
        resources.ApplyResources(this.headerStatusLabel, "headerStatusLabel");
        // 
        // lineNumberStatusLabel
        // 
        this.lineNumberStatusLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
        this.lineNumberStatusLabel.Name = "lineNumberStatusLabel";
        resources.ApplyResources(this.lineNumberStatusLabel, "lineNumberStatusLabel");
        // 
        // columnNumberStatusLabel
        // 
        this.columnNumberStatusLabel.Name = "columnNumberStatusLabel";
        resources.ApplyResources(this.columnNumberStatusLabel, "columnNumberStatusLabel");
        // 
        // seRuleEditorHost
        // 
        resources.ApplyResources(this.seRuleEditorHost, "seRuleEditorHost");
        this.seRuleEditorHost.Name = "seRuleEditorHost";
        this.seRuleEditorHost.Child = this.seRuleEditorWpf1;
        // 
        // RuleEditor
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.Controls.Add(this.seRuleEditorHost);
        this.Controls.Add(this.statusStrip1);
        this.Controls.Add(this.toolStrip1);
        this.Name = "RuleEditor";
        resources.ApplyResources(this, "$this");
        this.Load += new System.EventHandler(this.RuleEditor_Load);
        this.toolStrip1.ResumeLayout(false);
        this.toolStrip1.PerformLayout();
        this.statusStrip1.ResumeLayout(false);
        this.statusStrip1.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private Autodesk.iLogic.CommonUI.UI.CommonToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton printToolStripButton;
    private System.Windows.Forms.ToolStripButton cutToolStripButton;
    private System.Windows.Forms.ToolStripButton copyToolStripButton;
    private System.Windows.Forms.ToolStripButton pasteToolStripButton;
    private System.Windows.Forms.StatusStrip statusStrip1;
    private System.Windows.Forms.ToolStripButton helpToolStripButton;
    private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
    private System.Windows.Forms.ToolStripStatusLabel lineNumberStatusLabel;
    private System.Windows.Forms.ToolStripStatusLabel columnNumberStatusLabel;
    private System.Windows.Forms.ToolStripSplitButton ifThenEndIfToolStripSplitButton;
    private System.Windows.Forms.ToolStripMenuItem ifThenEndIfToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem elseIfThenToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem elseToolStripMenuItem;
    private System.Windows.Forms.ToolStripDropDownButton keywordsToolStripDropDownButton;
    private System.Windows.Forms.ToolStripDropDownButton operatorsToolStripDropDownButton;
    private System.Windows.Forms.ToolStripButton indentToolStripButton;
    private System.Windows.Forms.ToolStripButton outdentToolStripButton;
    private System.Windows.Forms.ToolStripButton undoToolStripButton;
    private System.Windows.Forms.ToolStripButton redoToolStripButton;
    private System.Windows.Forms.ToolStripButton commentToolStripButton;
    private System.Windows.Forms.ToolStripButton uncommentToolStripButton;
    private Autodesk.iLogic.CommonUI.UI.CommonElementHost seRuleEditorHost;
    private SERuleEditorWpf seRuleEditorWpf1;
    private System.Windows.Forms.ToolStripButton headerVisibilityButton;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
    private System.Windows.Forms.ToolStripStatusLabel headerStatusLabel;
}
