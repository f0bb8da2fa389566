namespace iLogic.Controls;

partial class SingleIconControl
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SingleIconControl));
        this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        this.pictureEdit1 = new DevExpress.XtraEditors.PictureEdit();
        this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
        this.openFileButton = new DevExpress.XtraEditors.SimpleButton();
        this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
        this.tableLayoutPanel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).BeginInit();
        this.SuspendLayout();
        // 
        // tableLayoutPanel1
        // 
        resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
        this.tableLayoutPanel1.Controls.Add(this.pictureEdit1, 0, 0);
        this.tableLayoutPanel1.Controls.Add(this.labelControl1, 1, 0);
        this.tableLayoutPanel1.Controls.Add(this.openFileButton, 3, 0);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        this.tableLayoutPanel1.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.tableLayoutPanel1_CellPaint);
        // 
        // pictureEdit1
        // 
        resources.ApplyResources(this.pictureEdit1, "pictureEdit1");
        this.pictureEdit1.Name = "pictureEdit1";
        this.pictureEdit1.Properties.AllowFocused = false;
        this.pictureEdit1.Properties.AllowZoom = DevExpress.Utils.DefaultBoolean.False;
        this.pictureEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.pictureEdit1.Properties.ReadOnly = true;
        this.pictureEdit1.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
        this.pictureEdit1.Properties.ShowMenu = false;
        this.pictureEdit1.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
        this.pictureEdit1.DoubleClick += new System.EventHandler(this.pictureEdit1_DoubleClick);
        // 
        // labelControl1
        // 
        resources.ApplyResources(this.labelControl1, "labelControl1");
        this.labelControl1.Name = "labelControl1";
        // 
        // openFileButton
        // 
        resources.ApplyResources(this.openFileButton, "openFileButton");
        this.openFileButton.Name = "openFileButton";
        this.openFileButton.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
        this.openFileButton.ToolTipController = this.toolTipController1;
        this.openFileButton.Click += new System.EventHandler(this.openFileButton_Click);
        // 
        // SingleIconControl
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.tableLayoutPanel1);
        this.Name = "SingleIconControl";
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private DevExpress.XtraEditors.PictureEdit pictureEdit1;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.SimpleButton openFileButton;
    private DevExpress.Utils.ToolTipController toolTipController1;
}
