namespace iLogic
{
	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	internal class SnippetsFilePropertiesDialog : global::Autodesk.iLogic.CommonUI.UI.CommonForm
	{
		public SnippetsFilePropertiesDialog()
		{
			InitializeComponent();
			SnippetsOpenFolderButton.Click += SnippetsOpenFolderButton_Click;
		}

		protected override void OnLoad(System.EventArgs e)
		{
			// Dont select a control so that the tooltip does not pop up.
			OurCancelButton.Select();

			// If the file doesn't exist, deactivate the editor button.
			SnippetsOpenFolderButton.Enabled = System.IO.File.Exists(RichTextBoxUserFilename.Text);

			// If the edit file is located in the Program files directory, just disable the Edit button.
			// Users don't edit the user snippets in Programs files folder.
			var env = System.Environment.SpecialFolder.ProgramFiles;
			string path = System.Environment.GetFolderPath(env);
			if(RichTextBoxUserFilename.Text.Contains(path))
				SnippetsOpenFolderButton.Enabled = false;

			base.OnLoad(e);
		}

		protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Escape)
			{
				DialogResult = System.Windows.Forms.DialogResult.Cancel;
				Close();
			}
			base.OnKeyUp(e);
		}

		private void SnippetsOpenFolderButton_Click(object sender, System.EventArgs e)
		{
			if (RichTextBoxUserFilename.TextLength < 2)
				return;

			global::Autodesk.iLogic.Common.Utility.ProcessUtility.StartProcess(System.IO.Path.GetDirectoryName(RichTextBoxUserFilename.Text));
		}

		//Required by the Windows Form Designer
		internal global::System.Windows.Forms.Label Label1;
		internal global::System.Windows.Forms.Button SnippetsOpenFolderButton;
		internal global::System.Windows.Forms.RichTextBox RichTextBoxUserFilename;
		private global::System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private global::System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private global::System.Windows.Forms.Button OurCancelButton;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[global::System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(SnippetsFilePropertiesDialog));
			this.Label1 = new global::System.Windows.Forms.Label();
			this.SnippetsOpenFolderButton = new global::System.Windows.Forms.Button();
			this.RichTextBoxUserFilename = new global::System.Windows.Forms.RichTextBox();
			this.tableLayoutPanel1 = new global::System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel2 = new global::System.Windows.Forms.TableLayoutPanel();
			this.OurCancelButton = new global::System.Windows.Forms.Button();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			//
			//Label1
			//
			resources.ApplyResources(this.Label1, "Label1");
			this.Label1.Name = "Label1";
			//
			//SnippetsOpenFolderButton
			//
			resources.ApplyResources(this.SnippetsOpenFolderButton, "SnippetsOpenFolderButton");
			this.SnippetsOpenFolderButton.Name = "SnippetsOpenFolderButton";
			this.SnippetsOpenFolderButton.UseVisualStyleBackColor = true;
			//
			//RichTextBoxUserFilename
			//
			resources.ApplyResources(this.RichTextBoxUserFilename, "RichTextBoxUserFilename");
			this.RichTextBoxUserFilename.HideSelection = false;
			this.RichTextBoxUserFilename.Name = "RichTextBoxUserFilename";
			this.RichTextBoxUserFilename.ReadOnly = true;
			//
			//tableLayoutPanel1
			//
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.RichTextBoxUserFilename, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.Label1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 2);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			//
			//tableLayoutPanel2
			//
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.SnippetsOpenFolderButton, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.OurCancelButton, 1, 0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			//
			//OurCancelButton
			//
			this.OurCancelButton.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.OurCancelButton, "OurCancelButton");
			this.OurCancelButton.Name = "OurCancelButton";
			this.OurCancelButton.UseVisualStyleBackColor = true;
			//
			//SnippetsFilePropertiesDialog
			//
			this.AcceptButton = this.SnippetsOpenFolderButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.OurCancelButton;
			this.Controls.Add(this.tableLayoutPanel1);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SnippetsFilePropertiesDialog";
			this.ShowInTaskbar = false;
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
