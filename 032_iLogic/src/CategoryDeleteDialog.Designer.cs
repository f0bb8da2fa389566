using System.Windows.Forms;

namespace iLogic
{
    internal partial class CategoryDeleteDialog
    {
        internal TableLayoutPanel TableLayoutPanel1;
        internal Button OK_Button;
        internal Button Cancel_Button;
        internal RadioButton delete_btn;
        internal RadioButton move_btn;
        internal Label Label1;
        private FlowLayoutPanel flowLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CategoryDeleteDialog));
            this.TableLayoutPanel1 = new TableLayoutPanel();
            this.OK_Button = new Button();
            this.Cancel_Button = new Button();
            this.delete_btn = new RadioButton();
            this.move_btn = new RadioButton();
            this.Label1 = new Label();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.TableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableLayoutPanel1
            // 
            resources.ApplyResources(this.TableLayoutPanel1, "TableLayoutPanel1");
            this.tableLayoutPanel2.SetColumnSpan(this.TableLayoutPanel1, 2);
            this.TableLayoutPanel1.Controls.Add(this.OK_Button, 0, 0);
            this.TableLayoutPanel1.Controls.Add(this.Cancel_Button, 1, 0);
            this.TableLayoutPanel1.Name = "TableLayoutPanel1";
            // 
            // OK_Button
            // 
            resources.ApplyResources(this.OK_Button, "OK_Button");
            this.OK_Button.DialogResult = DialogResult.OK;
            this.OK_Button.Name = "OK_Button";
            // 
            // Cancel_Button
            // 
            resources.ApplyResources(this.Cancel_Button, "Cancel_Button");
            this.Cancel_Button.DialogResult = DialogResult.Cancel;
            this.Cancel_Button.Name = "Cancel_Button";
            // 
            // delete_btn
            // 
            resources.ApplyResources(this.delete_btn, "delete_btn");
            this.delete_btn.Name = "delete_btn";
            this.delete_btn.TabStop = true;
            this.delete_btn.UseVisualStyleBackColor = true;
            // 
            // move_btn
            // 
            resources.ApplyResources(this.move_btn, "move_btn");
            this.move_btn.Name = "move_btn";
            this.move_btn.TabStop = true;
            this.move_btn.UseVisualStyleBackColor = true;
            // 
            // Label1
            // 
            resources.ApplyResources(this.Label1, "Label1");
            this.Label1.Name = "Label1";
            // 
            // flowLayoutPanel1
            // 
            this.tableLayoutPanel2.SetColumnSpan(this.flowLayoutPanel1, 2);
            this.flowLayoutPanel1.Controls.Add(this.Label1);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.TableLayoutPanel1, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.move_btn, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.delete_btn, 0, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // CategoryDeleteDialog
            // 
            this.AcceptButton = this.OK_Button;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.Cancel_Button;
            this.Controls.Add(this.tableLayoutPanel2);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CategoryDeleteDialog";
            this.ShowInTaskbar = false;
            this.TableLayoutPanel1.ResumeLayout(false);
            this.TableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
