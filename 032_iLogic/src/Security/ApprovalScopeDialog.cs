/*
 * Modal dialog that asks how widely to trust a rule flagged with unsafe items, and records the
 * answer in AcceptedScope. The constructor stores three flags: whether the rule is external,
 * whether the project is the default one, and whether the document lies in the project.
 * InitializeRadioButtons then relabels, hides or disables the three choices based on those flags.
 * On OK, GetOptionSelection turns the visible, enabled and checked button into a scope and the
 * dialog closes with DialogResult.OK. Back closes with Cancel and sets no scope. The CheckChanged
 * handlers keep the three buttons mutually exclusive across their two containers.
 */
using System;
using System.Text;
using System.Windows.Forms;

using Autodesk.iLogic.Core.Security;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Common.Utility;

namespace iLogic.Security
{
	[PersistWindowState]
	class ApprovalScopeDialog : CommonForm
	{
		//instance members
		private readonly RuleWithUnsafeItems rule;
		private readonly bool ruleIsExternal;
		private readonly bool isDefaultProject;
		private readonly bool documentIsInProject;
		private System.ComponentModel.IContainer components;
		private Label futureLabel;
		private RadioButton radioButtonRule;
		private RadioButton radioButton1;
		private Button backButton;
		private Button okButton;
		private Button securityOptionsButton;
		private TableLayoutPanel securityOptionsLayoutPanel;
		private Label securityOptionsLabel;
		private ToolTip toolTip1;
		private TableLayoutPanel mainTableLayoutPanel;
		private TableLayoutPanel buttonTableLayoutPanel;
		private TableLayoutPanel radioButton2LayoutPanel;
		private RadioButton radioButton2;
		private Label radioButton2Label;
		private HelpButton helpButton1;

		internal AcceptedScope AcceptedScope { get; private set; }

		public ApprovalScopeDialog(RuleWithUnsafeItems rule, System.Drawing.Point location, bool isDefaultProject, bool documentIsInProject)
		{
			this.rule = rule;
			this.isDefaultProject = isDefaultProject;
			this.documentIsInProject = documentIsInProject;
			// Decides which set of labels and scopes applies: external rules offer rule-or-folder,
			// document rules offer rule, file or project.
			ruleIsExternal = rule.Rule is ExternalRuleReference;

			// An empty Point (0,0) means no position was requested, so the form's default
			// placement is kept.
			if (!location.IsEmpty)
				this.Location = location;

			// Must run before InitializeRadioButtons and the help topic assignment, which write to
			// controls created here.
			InitializeComponent();

			InitializeRadioButtons();

			helpButton1.HelpTopic = "About_iLogic.htm";
		}

		/// <summary>
		/// For a document rule, radioButtonRule means the rule, radioButton1 the file and
		/// radioButton2 the project. For an external rule, radioButtonRule is hidden, radioButton1
		/// means the external rule and radioButton2 its folder. A rule from an untrusted source is
		/// offered only the single-rule "this version only" choice.
		/// </summary>
		private void InitializeRadioButtons()
		{
			//get if rule is untrusted source
			bool ruleIsUntrusted = rule.IsFromUntrustedSource;

			//configure Radio buttons and fix check state
			if (!ruleIsExternal)
			{
				radioButton1.Text = SecurityResources.AssumeAllRulesInThisFileAreSafe;
				radioButton2.Text = SecurityResources.AssumeThisProjectIsSafe;

				if (ruleIsUntrusted)
				{
					radioButtonRule.Text = SecurityResources.AssumeThisRuleIsSafeThisVersionOnly;
					radioButtonRule.Visible = true;
					radioButton1.Visible = false;
					radioButton2LayoutPanel.Visible = false;

					//select rule for untrusted source
					radioButtonRule.Select();
				}
				else
				{
					radioButtonRule.Text = SecurityResources.AssumeThisRuleIsSafe;
					radioButtonRule.Visible = true;
					radioButton1.Visible = true;
					radioButton2LayoutPanel.Visible = true;

					// The project choice stays visible but is disabled with an explanation under
					// it. When both conditions hold, the default-project message wins. Example:
					// not default, document outside the project, active project accepted, gives
					// FileIsOutsideOfSafeProject.
					if (isDefaultProject || !documentIsInProject)
					{
						radioButton2.Enabled = false;

						string text = string.Empty;
						if (isDefaultProject)
							text = SecurityResources.DefaultProjectCannotBeAssumedSafe;
						else
						{
							if (AcceptedRules.ActiveProjectIsAccepted)
								text = SecurityResources.FileIsOutsideOfSafeProject;
							else
								text = SecurityResources.FileIsOutsideOfProject;
						}

						radioButton2Label.Text = text;
					}

					//select rule otherwise
					radioButtonRule.Select();
				}
			}
			else
			{
				radioButtonRule.Visible = false;

				radioButton1.Text = ruleIsUntrusted ?
					SecurityResources.AssumeThisExternalRuleIsSafeThisVersionOnly :
					SecurityResources.AssumeThisExternalRuleIsSafe;

				radioButton2.Text = SecurityResources.AssumeThisExternalRuleFolderIsSafe;

				if (ruleIsUntrusted)
					radioButton2LayoutPanel.Visible = false;
				else
					radioButton2LayoutPanel.Visible = true;

				//select rule
				radioButton1.Select();
			}
		}

		/// <summary>
		/// Starts from None, so with nothing valid checked the result is None. The Visible and
		/// Enabled checks stop a hidden or disabled button from counting. Example: an untrusted
		/// document rule with radioButtonRule checked yields UntrustedScope, not Rule.
		/// </summary>
		private void GetOptionSelection()
		{
			AcceptedScope = AcceptedScope.None;

			//rule is not external
			if (!ruleIsExternal)
			{
				if (radioButtonRule.Visible && radioButtonRule.Checked)
				{
					AcceptedScope = rule.IsFromUntrustedSource ?
						AcceptedScope.UntrustedScope : AcceptedScope.Rule;
				}
				else if (radioButton1.Visible && radioButton1.Enabled && radioButton1.Checked)
					AcceptedScope = AcceptedScope.File;
				else if (radioButton2.Visible && radioButton2.Enabled && radioButton2.Checked)
					AcceptedScope = AcceptedScope.Project;
			}
			else // rule is external
			{
				// radioButton1 is never hidden for external rules, so only its check state is
				// tested.
				if (radioButton1.Checked)
				{
					AcceptedScope = rule.IsFromUntrustedSource ?
						AcceptedScope.UntrustedScope : AcceptedScope.ExternalRule;
				}
				else if (radioButton2LayoutPanel.Visible && radioButton2.Checked)
					AcceptedScope = AcceptedScope.ExternalRuleFolder;
			}
		}

		//event methods
		private void okButton_Click(object sender, EventArgs e)
		{
			// The scope is read before Close so the caller can read AcceptedScope after ShowDialog
			// returns OK.
			GetOptionSelection();

			DialogResult = DialogResult.OK;

			Close();
		}

		private void backButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void securityOptionsButton_Click(object sender, EventArgs e)
		{
			// Shown as a child modal dialog of this one and disposed when it returns.
			using (SecurityOptionsDialog dlg = new SecurityOptionsDialog())
				dlg.ShowDialog(this);
		}

		/// <summary>
		/// radioButtonRule and radioButton1 share mainTableLayoutPanel, but radioButton2 sits in
		/// radioButton2LayoutPanel. WinForms only auto-groups radio buttons within one container.
		/// So each of the three handlers unchecks the other two when its own button becomes
		/// checked.
		/// </summary>
		private void RadioButtonRuleCheckChanged(object sender, EventArgs e)
		{
			if (radioButtonRule.Checked)
			{
				if (radioButton1.Checked)
					radioButton1.Checked = false;
				if (radioButton2.Checked)
					radioButton2.Checked = false;
			}
		}

		private void RadioButton1CheckChanged(object sender, EventArgs e)
		{
			if (radioButton1.Checked)
			{
				if (radioButtonRule.Checked)
					radioButtonRule.Checked = false;
				if (radioButton2.Checked)
					radioButton2.Checked = false;
			}
		}

		private void RadioButton2CheckChanged(object sender, EventArgs e)
		{
			if (radioButton2.Checked)
			{
				if (radioButtonRule.Checked)
					radioButtonRule.Checked = false;
				if (radioButton1.Checked)
					radioButton1.Checked = false;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components owns toolTip1, so disposing it releases the tooltip with the form.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApprovalScopeDialog));
			this.futureLabel = new System.Windows.Forms.Label();
			this.radioButtonRule = new System.Windows.Forms.RadioButton();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.backButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.securityOptionsButton = new System.Windows.Forms.Button();
			this.securityOptionsLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.securityOptionsLabel = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.buttonTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.radioButton2LayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.radioButton2Label = new System.Windows.Forms.Label();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.helpButton1 = new Autodesk.iLogic.CommonUI.UI.HelpButton();
			this.securityOptionsLayoutPanel.SuspendLayout();
			this.mainTableLayoutPanel.SuspendLayout();
			this.buttonTableLayoutPanel.SuspendLayout();
			this.radioButton2LayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// futureLabel
			// 
			resources.ApplyResources(this.futureLabel, "futureLabel");
			this.futureLabel.Name = "futureLabel";
			// 
			// radioButtonRule
			// 
			resources.ApplyResources(this.radioButtonRule, "radioButtonRule");
			this.radioButtonRule.AutoSize = true;
			this.radioButtonRule.Name = "radioButtonRule";
			this.radioButtonRule.TabStop = true;
			this.radioButtonRule.UseVisualStyleBackColor = true;
			this.radioButtonRule.Visible = false;
			this.radioButtonRule.CheckedChanged += new System.EventHandler(this.RadioButtonRuleCheckChanged);
			// 
			// radioButton1
			// 
			resources.ApplyResources(this.radioButton1, "radioButton1");
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.TabStop = true;
			this.radioButton1.UseVisualStyleBackColor = true;
			this.radioButton1.CheckedChanged += new System.EventHandler(this.RadioButton1CheckChanged);
			// 
			// backButton
			// 
			resources.ApplyResources(this.backButton, "backButton");
			this.backButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.backButton.Name = "backButton";
			this.backButton.UseVisualStyleBackColor = true;
			this.backButton.Click += new System.EventHandler(this.backButton_Click);
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// securityOptionsButton
			// 
			resources.ApplyResources(this.securityOptionsButton, "securityOptionsButton");
			this.securityOptionsButton.Name = "securityOptionsButton";
			this.toolTip1.SetToolTip(this.securityOptionsButton, resources.GetString("securityOptionsButton.ToolTip"));
			this.securityOptionsButton.UseVisualStyleBackColor = true;
			this.securityOptionsButton.Click += new System.EventHandler(this.securityOptionsButton_Click);
			// 
			// securityOptionsLayoutPanel
			// 
			resources.ApplyResources(this.securityOptionsLayoutPanel, "securityOptionsLayoutPanel");
			this.securityOptionsLayoutPanel.Controls.Add(this.securityOptionsButton, 1, 0);
			this.securityOptionsLayoutPanel.Controls.Add(this.securityOptionsLabel, 0, 0);
			this.securityOptionsLayoutPanel.Name = "securityOptionsLayoutPanel";
			// 
			// securityOptionsLabel
			// 
			resources.ApplyResources(this.securityOptionsLabel, "securityOptionsLabel");
			this.securityOptionsLabel.Name = "securityOptionsLabel";
			// 
			// mainTableLayoutPanel
			// 
			resources.ApplyResources(this.mainTableLayoutPanel, "mainTableLayoutPanel");
			this.mainTableLayoutPanel.Controls.Add(this.futureLabel, 0, 0);
			this.mainTableLayoutPanel.Controls.Add(this.radioButtonRule, 0, 1);
			this.mainTableLayoutPanel.Controls.Add(this.radioButton1, 0, 2);
			this.mainTableLayoutPanel.Controls.Add(this.buttonTableLayoutPanel, 0, 5);
			this.mainTableLayoutPanel.Controls.Add(this.radioButton2LayoutPanel, 0, 3);
			this.mainTableLayoutPanel.Controls.Add(this.securityOptionsLayoutPanel, 0, 4);
			this.mainTableLayoutPanel.RowCount = 6;
			this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
			// 
			// buttonTableLayoutPanel
			// 
			resources.ApplyResources(this.buttonTableLayoutPanel, "buttonTableLayoutPanel");
			this.buttonTableLayoutPanel.Controls.Add(this.okButton, 2, 0);
			this.buttonTableLayoutPanel.Controls.Add(this.backButton, 1, 0);
			this.buttonTableLayoutPanel.Controls.Add(this.helpButton1, 0, 0);
			this.buttonTableLayoutPanel.Name = "buttonTableLayoutPanel";
			// 
			// radioButton2LayoutPanel
			// 
			resources.ApplyResources(this.radioButton2LayoutPanel, "radioButton2LayoutPanel");
			this.radioButton2LayoutPanel.Controls.Add(this.radioButton2Label, 0, 1);
			this.radioButton2LayoutPanel.Controls.Add(this.radioButton2, 0, 0);
			this.radioButton2LayoutPanel.Name = "radioButton2LayoutPanel";
			// 
			// radioButton2Label
			// 
			resources.ApplyResources(this.radioButton2Label, "radioButton2Label");
			this.radioButton2Label.Name = "radioButton2Label";
			// 
			// radioButton2
			// 
			resources.ApplyResources(this.radioButton2, "radioButton2");
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.TabStop = true;
			this.radioButton2.UseVisualStyleBackColor = true;
			this.radioButton2.CheckedChanged += new System.EventHandler(this.RadioButton2CheckChanged);
			// 
			// helpButton1
			// 
			resources.ApplyResources(this.helpButton1, "helpButton1");
			this.helpButton1.HelpTopic = "";
			this.helpButton1.Name = "helpButton1";
			this.helpButton1.UseVisualStyleBackColor = true;
			// 
			// ApprovalScopeDialog
			// 
			this.AcceptButton = this.backButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.backButton;
			this.Controls.Add(this.mainTableLayoutPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ApprovalScopeDialog";
			this.securityOptionsLayoutPanel.ResumeLayout(false);
			this.securityOptionsLayoutPanel.PerformLayout();
			this.mainTableLayoutPanel.ResumeLayout(false);
			this.mainTableLayoutPanel.PerformLayout();
			this.buttonTableLayoutPanel.ResumeLayout(false);
			this.buttonTableLayoutPanel.PerformLayout();
			this.radioButton2LayoutPanel.ResumeLayout(false);
			this.radioButton2LayoutPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
