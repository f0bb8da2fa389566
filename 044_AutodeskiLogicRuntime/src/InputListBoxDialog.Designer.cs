using Microsoft.VisualBasic.CompilerServices;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.iLogic.Runtime
{
    [DesignerGenerated()]
    public partial class InputListBoxDialog : Form
    {


        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(InputListBoxDialog));
            this.OK_Button = new Button();
            this.ListBox1 = new ListBox();
            this.Label1 = new Label();
            this.Label2 = new Label();
            this.RichTextBox1 = new RichTextBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // OK_Button
            // 
            resources.ApplyResources(this.OK_Button, "OK_Button");
            this.OK_Button.DialogResult = DialogResult.OK;
            this.OK_Button.Name = "OK_Button";
            // 
            // ListBox1
            // 
            resources.ApplyResources(this.ListBox1, "ListBox1");
            this.ListBox1.FormattingEnabled = true;
            this.ListBox1.Name = "ListBox1";
            // 
            // Label1
            // 
            resources.ApplyResources(this.Label1, "Label1");
            this.Label1.Name = "Label1";
            // 
            // Label2
            // 
            resources.ApplyResources(this.Label2, "Label2");
            this.Label2.Name = "Label2";
            // 
            // RichTextBox1
            // 
            this.RichTextBox1.BackColor = System.Drawing.SystemColors.ControlDark;

            resources.ApplyResources(this.RichTextBox1, "RichTextBox1");
            this.RichTextBox1.Name = "RichTextBox1";
            this.RichTextBox1.ReadOnly = true;
            this.RichTextBox1.TabStop = false;
            this.RichTextBox1.ContentsResized += OnTextboxContentsResized;
            //
            // tableLayoutPanel1
            //
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.Label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.OK_Button, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.ListBox1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.RichTextBox1, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.Label2, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // InputListBoxDialog
            // 
            this.AcceptButton = OK_Button;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputListBoxDialog";
            this.ShowInTaskbar = false;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        internal Button OK_Button;
        internal ListBox ListBox1;
        internal Label Label1;
        internal Label Label2;
        internal RichTextBox RichTextBox1;
        private TableLayoutPanel tableLayoutPanel1;
    }
}
