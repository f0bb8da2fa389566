using System.Windows.Forms;

namespace iLogic
{
    internal partial class AboutDialog
    {
        internal HelpProvider HelpProvider1;
        private TableLayoutPanel tableLayoutPanel2;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label versionLabel;
        private Label buildLabel;
        private Label buildDateLabel;
        private LinkLabel adskLinkLabel;
        private Label label6;
        private Label pathLabel;

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutDialog));
            this.HelpProvider1 = new HelpProvider();
            this.buildLabel = new Label();
            this.buildDateLabel = new Label();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.versionLabel = new Label();
            this.adskLinkLabel = new LinkLabel();
            this.label3 = new Label();
            this.label6 = new Label();
            this.pathLabel = new Label();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // buildLabel
            // 
            resources.ApplyResources(this.buildLabel, "buildLabel");
            this.buildLabel.Name = "buildLabel";
            // 
            // buildDateLabel
            // 
            resources.ApplyResources(this.buildDateLabel, "buildDateLabel");
            this.buildDateLabel.Name = "buildDateLabel";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.label2, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.label4, 0, 5);
            this.tableLayoutPanel2.Controls.Add(this.label5, 0, 6);
            this.tableLayoutPanel2.Controls.Add(this.versionLabel, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.buildDateLabel, 1, 5);
            this.tableLayoutPanel2.Controls.Add(this.adskLinkLabel, 1, 6);
            this.tableLayoutPanel2.Controls.Add(this.label3, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.buildLabel, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.label6, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.pathLabel, 1, 4);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.tableLayoutPanel2.SetColumnSpan(this.label1, 2);
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // versionLabel
            // 
            resources.ApplyResources(this.versionLabel, "versionLabel");
            this.versionLabel.Name = "versionLabel";
            // 
            // adskLinkLabel
            // 
            resources.ApplyResources(this.adskLinkLabel, "adskLinkLabel");
            this.adskLinkLabel.Name = "adskLinkLabel";
            this.adskLinkLabel.TabStop = true;
            this.adskLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.adskLinkLabel_LinkClicked);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // pathLabel
            // 
            resources.ApplyResources(this.pathLabel, "pathLabel");
            this.pathLabel.Name = "pathLabel";
            // 
            // AboutDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel2);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "AboutDialog";
            this.ShowCancelButton = false;
            this.ShowHelpButton = true;
            this.SupportOldTheme = true;
            this.Controls.SetChildIndex(this.tableLayoutPanel2, 0);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
