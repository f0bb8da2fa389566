/*
 * Asks for a new rule name and, when the codeblocks option is enabled, whether the rule is written
 * as text or as codeblocks. The constructor builds a RuleNaming over the document's rule list, and
 * OnShown fills the box with that object's suggested name. Every text change and every validation
 * rechecks the name with CheckName and shows or clears an error icon. Focus cannot leave the box
 * while the name is rejected. On close, the chosen rule type becomes the saved default unless a
 * transcript is being replayed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.Common.Utility;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using iLogic.My.Resources;
using iLogic.Properties;
using iLogic.RuleStorage;
using Inventor;
using Microsoft.VisualBasic.CompilerServices;
using Color = System.Drawing.Color;

namespace iLogic;

[PersistWindowState(LocationOnly = true)]
[DesignerGenerated]
internal class ParamGroupNameDialog : CommonModalDialog
{
	private RuleNaming m_naming;

	private bool m_nameOK;

	/// <summary>
	/// Read once at construction. While it is true, the text option is selected on open instead of
	/// the saved default, and the choice is not saved on close.
	/// </summary>
	private bool m_replayingTranscript;

	private IContainer components;

	internal CommonTextEdit TextGroupName;

	internal ErrorProvider ErrorProvider1;

	private TableLayoutPanel tableLayoutPanel2;

	private Label Label1;

	private DevExpress.XtraEditors.RadioGroup radioGroupRuleType;

	private DevExpress.XtraEditors.Controls.RadioGroupItem radioOptionText;

	private DevExpress.XtraEditors.Controls.RadioGroupItem radioOptionCodeblocks;

	/// <summary>
	/// Callers get the name without leading or trailing white space.
	/// </summary>
	internal string RuleName => TextGroupName.Text.Trim();

	/// <summary>
	/// Index 1 is radioOptionCodeblocks, the second item added to the group in InitializeComponent.
	/// </summary>
	internal bool UseCodeblocks => radioGroupRuleType.SelectedIndex == 1;

	internal ParamGroupNameDialog(Document doc, iLogicDataTypeId typeCode)
	{
		base.Tag = "RuleNameDialog";
		InitializeComponent();
		m_replayingTranscript = StandardAddInServer.Instance.Application._IsReplayingTranscript;
		Text = StringsA1.RuleName;
		if (Autodesk.iLogic.Core.RuleStorage.CodeblocksOption.Enabled)
		{
			if (Settings.Default.AddRuleCodeblocksDefault && !m_replayingTranscript)
			{
				radioGroupRuleType.SelectedIndex = 1;
			}
			else
			{
				radioGroupRuleType.SelectedIndex = 0;
			}
		}
		else
		{
			radioGroupRuleType.Visible = false;
		}
		// Starts true and is recomputed only by ValidateNameField.
		m_nameOK = true;
		DocumentRuleList ruleList = new DocumentRuleList(doc);
		m_naming = new RuleNaming(ruleList);
	}

	protected override void OnShown(EventArgs e)
	{
		TextGroupName.Text = m_naming.AutoName();
		TextGroupName.SelectionLength = TextGroupName.Text.Length;
		base.OnShown(e);
	}

	protected override void OnFormClosed(FormClosedEventArgs e)
	{
		if (Autodesk.iLogic.Core.RuleStorage.CodeblocksOption.Enabled && !m_replayingTranscript)
		{
			bool useCodeblocks = UseCodeblocks;
			// Settings are written and saved only when the choice differs from the stored default.
			if (useCodeblocks != Settings.Default.AddRuleCodeblocksDefault)
			{
				Settings.Default.AddRuleCodeblocksDefault = useCodeblocks;
				Settings.Default.Save();
			}
		}
		base.OnFormClosed(e);
	}

	private void ValidateNameField()
	{
		m_nameOK = m_naming.CheckName(TextGroupName.Text);
		if (!m_nameOK)
		{
			string error = string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.NameIsAlreadyBeingUsedInTheiLogicTree, TextGroupName.Text);
			ErrorProvider1.SetError(TextGroupName, error);
		}
		else
		{
			// An empty error string clears the icon.
			ErrorProvider1.SetError(TextGroupName, string.Empty);
		}
	}

	[DebuggerNonUserCode]
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	[DebuggerStepThrough]
	private void InitializeComponent()
	{
		components = new Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(ParamGroupNameDialog));
		radioOptionText = new DevExpress.XtraEditors.Controls.RadioGroupItem();
		radioOptionCodeblocks = new DevExpress.XtraEditors.Controls.RadioGroupItem();
		Label1 = new Label();
		TextGroupName = new CommonTextEdit();
		ErrorProvider1 = new ErrorProvider(components);
		tableLayoutPanel2 = new TableLayoutPanel();
		radioGroupRuleType = new DevExpress.XtraEditors.RadioGroup();
		((ISupportInitialize)TextGroupName.Properties).BeginInit();
		((ISupportInitialize)ErrorProvider1).BeginInit();
		tableLayoutPanel2.SuspendLayout();
		((ISupportInitialize)radioGroupRuleType.Properties).BeginInit();
		SuspendLayout();
		resources.ApplyResources(Label1, "Label1");
		Label1.Name = "Label1";
		resources.ApplyResources(TextGroupName, "TextGroupName");
		TextGroupName.Name = "TextGroupName";
		TextGroupName.TextChanged += TextGroupName_TextChanged;
		TextGroupName.Validating += TextGroupName_Validating;
		ErrorProvider1.ContainerControl = this;
		resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
		tableLayoutPanel2.Controls.Add(TextGroupName, 0, 1);
		tableLayoutPanel2.Controls.Add(Label1, 0, 0);
		tableLayoutPanel2.Controls.Add(radioGroupRuleType, 0, 2);
		tableLayoutPanel2.Name = "tableLayoutPanel2";
		resources.ApplyResources(radioGroupRuleType, "radioGroupRuleType");
		radioGroupRuleType.AutoSizeInLayoutControl = true;
		radioGroupRuleType.Name = "radioGroupRuleType";
		((RepositoryItem)radioGroupRuleType.Properties).AllowMouseWheel = false;
		((RepositoryItem)radioGroupRuleType.Properties).BorderStyle = BorderStyles.NoBorder;
		radioGroupRuleType.Properties.Columns = 1;
		radioGroupRuleType.BackColor = Color.Transparent;
		resources.ApplyResources(radioOptionText, "radioOptionText");
		resources.ApplyResources(radioOptionCodeblocks, "radioOptionCodeblocks");
		radioGroupRuleType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[2] { radioOptionText, radioOptionCodeblocks });
		radioGroupRuleType.Properties.ItemsLayout = DevExpress.XtraEditors.RadioGroupItemsLayout.Column;
		radioGroupRuleType.Properties.ItemVertAlignment = DevExpress.XtraEditors.RadioItemVertAlignment.Top;
		radioGroupRuleType.Properties.Padding = new Padding(0);
		resources.ApplyResources(this, "$this");
		AutoScaleMode = AutoScaleMode.Dpi;
		Controls.Add(tableLayoutPanel2);
		FormBorderStyle = FormBorderStyle.FixedSingle;
		IconOptions.ShowIcon = false;
		Name = "ParamGroupNameDialog";
		Controls.SetChildIndex(tableLayoutPanel2, 0);
		((ISupportInitialize)TextGroupName.Properties).EndInit();
		((ISupportInitialize)ErrorProvider1).EndInit();
		tableLayoutPanel2.ResumeLayout(false);
		tableLayoutPanel2.PerformLayout();
		((ISupportInitialize)radioGroupRuleType.Properties).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}

	private void TextGroupName_Validating(object sender, CancelEventArgs e)
	{
		ValidateNameField();
		if (!m_nameOK)
		{
			// Cancelling the Validating event keeps focus in the name box until the name passes
			// CheckName.
			e.Cancel = true;
		}
	}

	private void TextGroupName_TextChanged(object sender, EventArgs e)
	{
		ValidateNameField();
	}
}
