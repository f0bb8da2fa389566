namespace iLogic
{
	[global::Autodesk.iLogic.Common.Utility.PersistWindowState]
	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	internal class SnippetCapture : global::Autodesk.iLogic.CommonUI.UI.CommonModalDialog
	{
		private CodeSnippetsTree m_userSnippets;
		private string m_originalName;
		private int m_Index;

		public SnippetCapture(CodeSnippetsTree userSnippets)
		{

			//This call is required by the Windows Form Designer.
			InitializeComponent();

			m_userSnippets = userSnippets;
			HelpInitialize();
		}

		private void HelpInitialize()
		{
			helpProvider1.HelpNamespace = global::Autodesk.iLogic.Common.iLogicDirectories.HelpPath;
			helpProvider1.SetHelpNavigator(this, global::System.Windows.Forms.HelpNavigator.Topic);
			helpProvider1.SetHelpKeyword(this, "Code_Snippets.htm");

			TheHelpButton.SupportLightThemeOnly();
			TheHelpButton.HelpTopic = "Code_Snippets.htm";
		}

		public void LoadCategories()
		{
			foreach (string name in m_userSnippets.CategoryNames())
			{
				if (!category.Items.Contains(name))
				{
					category.Items.Add(name);
				}
			}
		}

		public CodeSnippet Snippet
		{
			get => new CodeSnippet(this.category.Text.Trim(), this.title.Text.Trim(), this.CodeText, this.tooltip_txt.Text, m_Index);
			set
			{
				m_originalName = value.Name;
				category.Text = value.Category;
				category.Enabled = false;
				title.Text = value.Name;
				CodeText = value.Code;
				tooltip_txt.Text = value.ToolTip;
				m_Index = value.Index;
			}
		}

		internal global::System.Drawing.Font SnippetFont
		{
			get => RichTextBox1.Font;
			set => RichTextBox1.Font = value;
		}

		internal string SelectedText
		{
			get => seRuleEditorWpf1.SelectedText;
			set => seRuleEditorWpf1.SelectedText = value;
		}
		internal string CodeText
		{
			get => seRuleEditorWpf1.Text;
			set => seRuleEditorWpf1.Text = value;
		}

		#region Select Category
		/// <summary>
		/// This function determines whether or not the category contains snippets 
		/// and then selects from the combobox item list either the item that
		/// contains the categoryName string or the first item in the list.
		/// </summary>
		/// <param name="category">the category name</param>
		public void SelectCategory(string category)
		{
			if (this.category.Items.Count == 0)
			{
				return;
			}

			// This determines if the category name is an empty string and selects 
			// the first item on the list.
			if (string.IsNullOrEmpty(category))
			{
				this.category.SelectedIndex = 0;
				return;
			}

			foreach (var item in this.category.Items)
			{
				if (string.Equals(item.ToString(), category, global::System.StringComparison.OrdinalIgnoreCase))
				{
					this.category.SelectedItem = item;
					return;
				}
			}

			// If we get here, the category was not an existing category.  So
			// select the first item as the default.
			this.category.SelectedIndex = 0;
		}
		#endregion Select Category

		protected override void OnOkButton()
		{
			if (!FieldsCheckOK())
			{
				// Don't close the dialog.
				this.DialogResult = global::System.Windows.Forms.DialogResult.None;
				return;
			}
		}

		private void ButtonUseCodeAsTooltip_Click(global::System.Object sender, global::System.EventArgs e)
		{
			this.tooltip_txt.Text = this.CodeText;
		}

		private bool FieldsCheckOK()
		{
			if (title.Text.Trim().Length == 0)
			{
				MessageUtil.ShowWarningMessage(My.Resources.StringsA1.SnippetNeedsTitle, My.Resources.Titles.Snippet);
				title.Select();
				return false;
			}
			if (category.Text.Trim().Length == 0)
			{
				MessageUtil.ShowWarningMessage(My.Resources.StringsA1.SnippetNeedsCategory, My.Resources.Titles.Snippet);
				category.Select();
				return false;
			}
			if (CodeText.Trim().Length == 0)
			{
				MessageUtil.ShowWarningMessage(My.Resources.StringsA1.SnippetNeedsCode, My.Resources.Titles.Snippet);
				RichTextBox1.Select();
				return false;
			}

			if (Snippet.Name!=m_originalName)
			{
				if (m_userSnippets.SnippetNameIsInTree(Snippet, null))
				{
					MessageUtil.ShowWarningMessage(string.Format(global::System.Globalization.CultureInfo.CurrentCulture, My.Resources.StringsA1.SnippetNameAlreadyExists, Snippet.Name) + global::System.Environment.NewLine + My.Resources.StringsA1.PleaseChooseADifferentName, My.Resources.Titles.Snippet);
					title.Select();
					return false;
				}
			}
			return true;
		}

		//Required by the Windows Form Designer
		internal global::System.Windows.Forms.ComboBox category;
		internal global::System.Windows.Forms.Label Label2;
		internal global::System.Windows.Forms.Label Label1;
		internal global::System.Windows.Forms.TextBox title;
		internal global::System.Windows.Forms.GroupBox GroupBox1;
		internal global::System.Windows.Forms.GroupBox GroupBox2;
		internal global::System.Windows.Forms.GroupBox GroupBox3;
		internal global::System.Windows.Forms.RichTextBox tooltip_txt;
		internal global::System.Windows.Forms.Button ButtonUseCodeAsTooltip;
		internal global::System.Windows.Forms.TableLayoutPanel MainTableLayoutPanel;
		internal global::System.Windows.Forms.TableLayoutPanel TooltipTableLayoutPanel;
		private global::System.Windows.Forms.HelpProvider helpProvider1;
		private global::System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private Autodesk.iLogic.CommonUI.UI.CommonElementHost RichTextBox1;
		private Controls.SERuleEditorWpf seRuleEditorWpf1;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[global::System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(SnippetCapture));
			this.category = new global::System.Windows.Forms.ComboBox();
			this.Label2 = new global::System.Windows.Forms.Label();
			this.Label1 = new global::System.Windows.Forms.Label();
			this.title = new global::System.Windows.Forms.TextBox();
			this.GroupBox1 = new global::System.Windows.Forms.GroupBox();
			this.GroupBox2 = new global::System.Windows.Forms.GroupBox();
			this.tableLayoutPanel1 = new global::System.Windows.Forms.TableLayoutPanel();
			this.GroupBox3 = new global::System.Windows.Forms.GroupBox();
			this.TooltipTableLayoutPanel = new global::System.Windows.Forms.TableLayoutPanel();
			this.ButtonUseCodeAsTooltip = new global::System.Windows.Forms.Button();
			this.tooltip_txt = new global::System.Windows.Forms.RichTextBox();
			this.MainTableLayoutPanel = new global::System.Windows.Forms.TableLayoutPanel();
			this.helpProvider1 = new global::System.Windows.Forms.HelpProvider();
			RichTextBox1 = new Autodesk.iLogic.CommonUI.UI.CommonElementHost();
			seRuleEditorWpf1 = new Controls.SERuleEditorWpf();
			this.GroupBox1.SuspendLayout();
			this.GroupBox2.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.GroupBox3.SuspendLayout();
			this.TooltipTableLayoutPanel.SuspendLayout();
			this.MainTableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			//
			//category
			//
			this.category.FormattingEnabled = true;
			resources.ApplyResources(this.category, "category");
			this.category.Name = "category";
			this.helpProvider1.SetShowHelp(this.category, ((bool)(resources.GetObject("category.ShowHelp"))));
			this.category.Sorted = true;
			//
			//Label2
			//
			resources.ApplyResources(this.Label2, "Label2");
			this.Label2.Name = "Label2";
			this.helpProvider1.SetShowHelp(this.Label2, ((bool)(resources.GetObject("Label2.ShowHelp"))));
			//
			//Label1
			//
			resources.ApplyResources(this.Label1, "Label1");
			this.Label1.Name = "Label1";
			this.helpProvider1.SetShowHelp(this.Label1, ((bool)(resources.GetObject("Label1.ShowHelp"))));
			//
			//title
			//
			resources.ApplyResources(this.title, "title");
			this.title.Name = "title";
			this.helpProvider1.SetShowHelp(this.title, ((bool)(resources.GetObject("title.ShowHelp"))));
			//
			//GroupBox1
			//
			this.GroupBox1.Controls.Add(this.RichTextBox1);
			resources.ApplyResources(this.GroupBox1, "GroupBox1");
			this.GroupBox1.Name = "GroupBox1";
			this.helpProvider1.SetShowHelp(this.GroupBox1, ((bool)(resources.GetObject("GroupBox1.ShowHelp"))));
			this.GroupBox1.TabStop = false;
			//
			//GroupBox2
			//
			resources.ApplyResources(this.GroupBox2, "GroupBox2");
			this.GroupBox2.Controls.Add(this.tableLayoutPanel1);
			this.GroupBox2.Name = "GroupBox2";
			this.helpProvider1.SetShowHelp(this.GroupBox2, ((bool)(resources.GetObject("GroupBox2.ShowHelp"))));
			this.GroupBox2.TabStop = false;
			//
			//tableLayoutPanel1
			//
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.Label1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.category, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.Label2, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.title, 1, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.helpProvider1.SetShowHelp(this.tableLayoutPanel1, ((bool)(resources.GetObject("tableLayoutPanel1.ShowHelp"))));
			//
			//GroupBox3
			//
			this.GroupBox3.Controls.Add(this.TooltipTableLayoutPanel);
			resources.ApplyResources(this.GroupBox3, "GroupBox3");
			this.GroupBox3.Name = "GroupBox3";
			this.helpProvider1.SetShowHelp(this.GroupBox3, ((bool)(resources.GetObject("GroupBox3.ShowHelp"))));
			this.GroupBox3.TabStop = false;
			//
			//TooltipTableLayoutPanel
			//
			resources.ApplyResources(this.TooltipTableLayoutPanel, "TooltipTableLayoutPanel");
			this.TooltipTableLayoutPanel.Controls.Add(this.ButtonUseCodeAsTooltip, 0, 0);
			this.TooltipTableLayoutPanel.Controls.Add(this.tooltip_txt, 0, 1);
			this.TooltipTableLayoutPanel.Name = "TooltipTableLayoutPanel";
			this.helpProvider1.SetShowHelp(this.TooltipTableLayoutPanel, ((bool)(resources.GetObject("TooltipTableLayoutPanel.ShowHelp"))));
			//
			//ButtonUseCodeAsTooltip
			//
			resources.ApplyResources(this.ButtonUseCodeAsTooltip, "ButtonUseCodeAsTooltip");
			this.ButtonUseCodeAsTooltip.Name = "ButtonUseCodeAsTooltip";
			this.helpProvider1.SetShowHelp(this.ButtonUseCodeAsTooltip, ((bool)(resources.GetObject("ButtonUseCodeAsTooltip.ShowHelp"))));
			this.ButtonUseCodeAsTooltip.UseVisualStyleBackColor = true;
			this.ButtonUseCodeAsTooltip.Click += this.ButtonUseCodeAsTooltip_Click;
			//
			//tooltip_txt
			//
			this.tooltip_txt.AutoWordSelection = true;
			resources.ApplyResources(this.tooltip_txt, "tooltip_txt");
			this.tooltip_txt.Name = "tooltip_txt";
			this.helpProvider1.SetShowHelp(this.tooltip_txt, ((bool)(resources.GetObject("tooltip_txt.ShowHelp"))));
			//
			//MainTableLayoutPanel
			//
			resources.ApplyResources(this.MainTableLayoutPanel, "MainTableLayoutPanel");
			this.MainTableLayoutPanel.Controls.Add(this.GroupBox2, 0, 0);
			this.MainTableLayoutPanel.Controls.Add(this.GroupBox3, 0, 1);
			this.MainTableLayoutPanel.Controls.Add(this.GroupBox1, 0, 2);
			this.MainTableLayoutPanel.Name = "MainTableLayoutPanel";
			this.helpProvider1.SetShowHelp(this.MainTableLayoutPanel, ((bool)(resources.GetObject("MainTableLayoutPanel.ShowHelp"))));
			//
			//RichTextBox1
			//
			resources.ApplyResources(RichTextBox1, "RichTextBox1");
			RichTextBox1.Name = "RichTextBox1";
			RichTextBox1.Child = seRuleEditorWpf1;
			//
			//SnippetCapture
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = null;
			this.Controls.Add(this.MainTableLayoutPanel);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "SnippetCapture";
			this.helpProvider1.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowHelpButton = true;
			this.SupportOldTheme = true;
			this.Controls.SetChildIndex(this.MainTableLayoutPanel, 0);
			this.GroupBox1.ResumeLayout(false);
			this.GroupBox2.ResumeLayout(false);
			this.GroupBox2.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.GroupBox3.ResumeLayout(false);
			this.TooltipTableLayoutPanel.ResumeLayout(false);
			this.TooltipTableLayoutPanel.PerformLayout();
			this.MainTableLayoutPanel.ResumeLayout(false);
			this.MainTableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
