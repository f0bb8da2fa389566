/*
 * Lets the user pick a DLL, scans it with ExternDllReader.ScanDll against a list of valid names,
 * and shows the classes found with their field names. The file comes from the constructor argument
 * or, when that is empty, from a browse prompt opened as soon as the form is shown. Each scan
 * replaces m_curClasses, which backs both the class list and SelectedClass, so list positions and
 * list entries must stay aligned. Choosing a class refills the variable list and selects every
 * entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.Exec;
using Microsoft.VisualBasic.CompilerServices;
using iLogic.My;

namespace iLogic;

[DesignerGenerated]
[PersistWindowStateAttribute]
internal class ExternDllReaderDialog : CommonModalDialog
{
	/// <summary>
	/// Passed unchanged to every ScanDll call.
	/// </summary>
	private List<NameWithReadOnlySetting> m_validNames;

	/// <summary>
	/// Result of the last scan that returned a list; entry i matches item i of ListBoxClassNames.
	/// </summary>
	private List<ClassWithFieldNames> m_curClasses;

	internal Button ButtonBrowse;

	internal TextBox TextBoxDllName;

	internal Label Label1;

	internal ListBox ListBoxClassNames;

	internal Label Label2;

	internal ListBox ListBoxVariableNames;

	internal Label Label3;

	private TableLayoutPanel tableLayoutPanelMain;

	private TableLayoutPanel tableLayoutPanelClassNames;

	private TableLayoutPanel tableLayoutPanelVariableNames;

	private TableLayoutPanel tableLayoutPanelDllName;

	public string Filename { get; set; }

	public ExternDllReaderDialog(List<NameWithReadOnlySetting> validNames, string fileName)
	{
		InitializeComponent();
		m_validNames = validNames;
		Filename = fileName;
		ButtonBrowse.Click += ButtonBrowse_Click;
		ListBoxClassNames.SelectedIndexChanged += ListBoxClassNames_SelectedIndexChanged;
	}

	/// <summary>
	/// Returns null before any scan or when nothing is selected; otherwise returns the scanned
	/// class at the selected list index.
	/// </summary>
	public ClassWithFieldNames SelectedClass
	{
		get
		{
			if (m_curClasses == null)
			{
				return null;
			}
			int selectedIndex = ListBoxClassNames.SelectedIndex;
			if (selectedIndex < 0)
			{
				return null;
			}
			return m_curClasses[selectedIndex];
		}
	}

	protected override void OnShown(EventArgs e)
	{
		if (!string.IsNullOrEmpty(Filename))
		{
			TextBoxDllName.Text = Path.GetFileName(Filename);
			ScanFile();
		}
		else
		{
			// No file was given, so the browse prompt opens at once; cancelling it leaves both
			// lists empty.
			ButtonBrowse_Click(null, null);
		}
		base.OnShown(e);
	}

	private void ButtonBrowse_Click(object sender, EventArgs e)
	{
		using (OpenFileDialog openFileDialog = new OpenFileDialog())
		{
			openFileDialog.Title = iLogic.My.Resources.Titles.OpenDllFile;
			openFileDialog.Filter = iLogic.My.Resources.Titles.DLLFilesFilter;
			openFileDialog.FilterIndex = 1;
			openFileDialog.DefaultExt = "dll";
			openFileDialog.RestoreDirectory = true;
			if (openFileDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			// Filename changes only on OK, so cancelling keeps the earlier file and lists.
			Filename = openFileDialog.FileName;
		}
		TextBoxDllName.Text = Path.GetFileName(Filename);
		ScanFile();
	}

	private void ScanFile()
	{
		m_curClasses = ExternDllReader.ScanDll(Filename, m_validNames);
		if (m_curClasses == null)
		{
			// A null scan result returns here and leaves the shown lists untouched, while
			// SelectedClass now yields null.
			return;
		}
		ListBoxClassNames.Items.Clear();
		List<ClassWithFieldNames>.Enumerator enumerator = m_curClasses.GetEnumerator();
		while (enumerator.MoveNext())
		{
			ClassWithFieldNames current = enumerator.Current;
			ListBoxClassNames.Items.Add(current.ClassName);
		}
		if (m_curClasses.Count > 0)
		{
			// Selecting the first class raises SelectedIndexChanged, which fills the variable
			// list.
			ListBoxClassNames.SelectedIndex = 0;
		}
	}

	private void ListBoxClassNames_SelectedIndexChanged(object sender, EventArgs e)
	{
		ListBoxVariableNames.Items.Clear();
		int selectedIndex = ListBoxClassNames.SelectedIndex;
		// Guards against an index of -1 (no selection) and against an index that m_curClasses does
		// not cover.
		if (m_curClasses == null || selectedIndex < 0 || selectedIndex >= m_curClasses.Count)
		{
			return;
		}
		IEnumerator<NameWithReadOnlySetting> enumerator = m_curClasses[selectedIndex].FieldNames.GetEnumerator();
		while (enumerator.MoveNext())
		{
			NameWithReadOnlySetting current = enumerator.Current;
			ListBoxVariableNames.Items.Add(current.Name);
		}
		// Selects every field by default, which the extended multi-select list allows; with three
		// fields, num is 2 and indexes 0 through 2 are selected.
		int num = ListBoxVariableNames.Items.Count - 1;
		for (int i = 0; i <= num; i++)
		{
			ListBoxVariableNames.SetSelected(i, value: true);
		}
	}

	/// <summary>
	/// The DLL box is set to read-only here, so a file can be chosen only through the browse
	/// prompt.
	/// </summary>
	[DebuggerStepThrough]
	private void InitializeComponent()
	{
        ComponentResourceManager resources = new ComponentResourceManager(typeof(ExternDllReaderDialog));
        ButtonBrowse = new Button();
        TextBoxDllName = new TextBox();
        Label1 = new Label();
        ListBoxClassNames = new ListBox();
        Label2 = new Label();
        ListBoxVariableNames = new ListBox();
        Label3 = new Label();
        tableLayoutPanelMain = new TableLayoutPanel();
        tableLayoutPanelClassNames = new TableLayoutPanel();
        tableLayoutPanelVariableNames = new TableLayoutPanel();
        tableLayoutPanelDllName = new TableLayoutPanel();
        tableLayoutPanelMain.SuspendLayout();
        tableLayoutPanelClassNames.SuspendLayout();
        tableLayoutPanelVariableNames.SuspendLayout();
        tableLayoutPanelDllName.SuspendLayout();
        SuspendLayout();
        resources.ApplyResources(ButtonBrowse, "ButtonBrowse");
        ButtonBrowse.Name = "ButtonBrowse";
        ButtonBrowse.UseVisualStyleBackColor = true;
        resources.ApplyResources(TextBoxDllName, "TextBoxDllName");
        TextBoxDllName.Name = "TextBoxDllName";
        TextBoxDllName.ReadOnly = true;
        resources.ApplyResources(Label1, "Label1");
        Label1.Name = "Label1";
        resources.ApplyResources(ListBoxClassNames, "ListBoxClassNames");
        ListBoxClassNames.FormattingEnabled = true;
        ListBoxClassNames.Name = "ListBoxClassNames";
        resources.ApplyResources(Label2, "Label2");
        Label2.Name = "Label2";
        resources.ApplyResources(ListBoxVariableNames, "ListBoxVariableNames");
        ListBoxVariableNames.FormattingEnabled = true;
        ListBoxVariableNames.Name = "ListBoxVariableNames";
        ListBoxVariableNames.SelectionMode = SelectionMode.MultiExtended;
        resources.ApplyResources(Label3, "Label3");
        Label3.Name = "Label3";
        resources.ApplyResources(tableLayoutPanelMain, "tableLayoutPanelMain");
        tableLayoutPanelMain.Controls.Add(ButtonBrowse, 0, 0);
        tableLayoutPanelMain.Controls.Add(tableLayoutPanelClassNames, 0, 1);
        tableLayoutPanelMain.Controls.Add(tableLayoutPanelVariableNames, 1, 1);
        tableLayoutPanelMain.Controls.Add(tableLayoutPanelDllName, 1, 0);
        tableLayoutPanelMain.Name = "tableLayoutPanelMain";
        resources.ApplyResources(tableLayoutPanelClassNames, "tableLayoutPanelClassNames");
        tableLayoutPanelClassNames.Controls.Add(ListBoxClassNames, 0, 1);
        tableLayoutPanelClassNames.Controls.Add(Label2, 0, 0);
        tableLayoutPanelClassNames.Name = "tableLayoutPanelClassNames";
        resources.ApplyResources(tableLayoutPanelVariableNames, "tableLayoutPanelVariableNames");
        tableLayoutPanelVariableNames.Controls.Add(ListBoxVariableNames, 0, 1);
        tableLayoutPanelVariableNames.Controls.Add(Label3, 0, 0);
        tableLayoutPanelVariableNames.Name = "tableLayoutPanelVariableNames";
        resources.ApplyResources(tableLayoutPanelDllName, "tableLayoutPanelDllName");
        tableLayoutPanelDllName.Controls.Add(TextBoxDllName, 0, 1);
        tableLayoutPanelDllName.Controls.Add(Label1, 0, 0);
        tableLayoutPanelDllName.Name = "tableLayoutPanelDllName";
        AcceptButton = null;
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = null;
        Controls.Add(tableLayoutPanelMain);
        Name = "ExternDllReaderDialog";
        Controls.SetChildIndex(tableLayoutPanelMain, 0);
        SupportOldTheme = true;
        tableLayoutPanelMain.ResumeLayout(false);
        tableLayoutPanelMain.PerformLayout();
        tableLayoutPanelClassNames.ResumeLayout(false);
        tableLayoutPanelClassNames.PerformLayout();
        tableLayoutPanelVariableNames.ResumeLayout(false);
        tableLayoutPanelVariableNames.PerformLayout();
        tableLayoutPanelDllName.ResumeLayout(false);
        tableLayoutPanelDllName.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
