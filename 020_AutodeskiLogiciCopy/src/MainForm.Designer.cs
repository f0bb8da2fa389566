using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.Common.InventorUtils;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.iCopy.Controls;
using Autodesk.iLogic.iCopy.Data;
using Autodesk.iLogic.iCopy.Properties;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Runtime;
using Inventor;
using Microsoft.VisualBasic.CompilerServices;
using CommonForm = Autodesk.iLogic.CommonUI.UI.CommonForm;

namespace Autodesk.iLogic.iCopy;

[DesignerGenerated]
[PersistWindowState]
internal class MainForm : CommonForm
{
	private Inventor.Application m_inventorApp;

	private IiLogicAutomation m_iLogicAuto;

	private CopyProgressDialog m_progressDialog;

	private bool _hasUncopyableReference;

	private string m_originalProjectFile;

	private iCopyInstructions m_instructions;

	private int numReferencedFiles;

	private DateTime timeShown;

	private int numUserUncheckedReferencedFiles = -1;

	private HashSet<string> _currentReferencedFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

	private IContainer components;

	internal ToolTip ToolTip1;

	internal CommonButton closeButton;

	internal CommonButton copyButton;

	private TableLayoutPanel tableLayoutPanel5;

	private TableLayoutPanel mainLayoutPanel;

	private GroupBox sourceProjectGroupBox;

	private TableLayoutPanel sourceProjectPanel;

	private GroupBox filesToCopyGroupBox;

	private StatusStrip statusStrip1;

	private ToolStripStatusLabel statusMessageLabel;

	private CommonElementHost elementHost1;

	private ErrorProvider errorProvider1;

	private InventorProjectSelector inventorProjectSelector1;

	private MultipleFileSelectControl multiFileSelectControl;

	private CommonButton projectsButton;

	private CommonHelpButton helpButton1;

	internal Inventor.Application ThisApplication => m_inventorApp;

	private InventorProjectSelector ProjectSelector => elementHost1.Child as InventorProjectSelector;

	private iCopyInstructions Instructions => m_instructions;

	public MainForm()
		: this((Inventor.Application)null, (IiLogicAutomation)null)
	{
	}

	public MainForm(Inventor.Application inventorApp, IiLogicAutomation automation)
	{
		InitializeComponent();
		statusMessageLabel.Spring = true;
		statusMessageLabel.TextAlign = ContentAlignment.MiddleLeft;
		m_inventorApp = inventorApp;
		m_iLogicAuto = automation;
		helpButton1.HelpTopic = "ILOGIC_DESIGN_COPY.htm";
		helpButton1.SupportLightThemeOnly();
	}

	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		AdjustCausesValidation(closeButton);
		try
		{
			ProjectSelector.LoadProjects(m_inventorApp);
			ProjectSelector.SelectedProjectChanged += OnSelectedProjectChanged;
			ProjectSelector.Focus();
		}
		catch (Exception)
		{
		}
	}

	private void AdjustCausesValidation(Control control)
	{
		if (control.CausesValidation)
		{
			return;
		}
		Control parent = control;
		do
		{
			parent = parent.Parent;
			if (parent == this)
			{
				return;
			}
			parent.CausesValidation = control.CausesValidation;
		}
		while (parent.Parent != null);
	}

	protected override void OnFormClosed(FormClosedEventArgs e)
	{
		iCopyUtil.FullyReleaseDocumentReferences(m_inventorApp);
		RestoreOriginalProject();
		base.OnFormClosed(e);
	}

	private void OnSelectedProjectChanged(object sender, EventArgs e)
	{
		iCopyUtil.FullyReleaseDocumentReferences(m_inventorApp);
		SetActiveProject(ProjectSelector.SelectedProjectFile);
		UpdateCopyButtonState();
	}

	private static bool IsValidProject(FileLocations oFileLocations, ref string errorMessage)
	{
		string workspace = oFileLocations.Workspace;
		if (string.IsNullOrEmpty(workspace))
		{
			errorMessage = Properties.Resources.ProjectRequiresWorkspace;
			return false;
		}
		return true;
	}

	private void SetActiveProject(FileInfoEx projectFilePath)
	{
		if (projectFilePath is null)
		{
			multiFileSelectControl.SetActiveProject(null);
			return;
		}
		FileLocations oFileLocations = ThisApplication.FileLocations;
		if (projectFilePath != (object)oFileLocations.FileLocationsFile)
		{
			if (m_originalProjectFile == null)
			{
				m_originalProjectFile = oFileLocations.FileLocationsFile;
			}
			oFileLocations.FileLocationsFile = projectFilePath.FullName;
		}
		string errorMessage = string.Empty;
		bool flag = IsValidProject(oFileLocations, ref errorMessage);
		errorProvider1.SetError(elementHost1, errorMessage);
		if (flag)
		{
			statusMessageLabel.Text = Properties.Resources.PopulatingFileLists;
			multiFileSelectControl.SetActiveProject(oFileLocations);
			statusMessageLabel.Text = Properties.Resources.SelectFilesPrompt;
		}
		else
		{
			multiFileSelectControl.SetActiveProject(null);
		}
	}

	private void RestoreOriginalProject()
	{
		if (ThisApplication != null && m_originalProjectFile != null)
		{
			try
			{
				ThisApplication.FileLocations.FileLocationsFile = m_originalProjectFile;
			}
			catch (Exception)
			{
			}
		}
	}

	private void closeButton_Click(object sender, EventArgs e)
	{
		m_inventorApp.Documents.CloseAll(false);
		Dispose();
	}

	private void copyButton_Click(object sender, EventArgs e)
	{
		CreateInstructions();
		if (!ShowConfirmationDialog(Instructions))
		{
			return;
		}
		using iCopyProcessor copyProcessor = new iCopyProcessor(Instructions);
		CopyProgressDialog progressDialog = (m_progressDialog = new CopyProgressDialog(copyProcessor));
		try
		{
			m_progressDialog.FormClosed += m_progressDialog_FormClosed;
			((XtraForm)m_progressDialog).ShowDialog(this);
		}
		finally
		{
			((IDisposable)progressDialog)?.Dispose();
		}
	}

	private void m_progressDialog_FormClosed(object sender, FormClosedEventArgs e)
	{
		if (m_progressDialog.ShowExplorerOnClose && Directory.Exists(Instructions.DestinationPath))
		{
			ProcessUtility.StartProcess(Instructions.DestinationPath);
		}
		m_progressDialog = null;
		DialogResult = DialogResult.OK;
	}

	private bool ShowConfirmationDialog(iCopyInstructions instructions)
	{
		using CopyConfirmationDialog copyConfirmationDialog = new CopyConfirmationDialog(m_inventorApp, instructions);
		return ((Form)copyConfirmationDialog).ShowDialog() == DialogResult.OK;
	}

	private void CreateInstructions()
	{
		m_instructions = new iCopyInstructions
		{
			ProjectFilePath = multiFileSelectControl.ProjectFilePath.FullName,
			WorkspacePath = multiFileSelectControl.WorkspacePath.FullName
		};
		foreach (FileInfoEx selectedInventorFile in multiFileSelectControl.SelectedInventorFiles)
		{
			bool renameFile = iCopyUtil.RenameFileByDefault(selectedInventorFile, ThisApplication);
			m_instructions.InventorFilesToCopy.Add(selectedInventorFile, renameFile);
		}
		foreach (FileInfoEx selectedOtherFile in multiFileSelectControl.SelectedOtherFiles)
		{
			m_instructions.OtherFilesToCopy.Add(selectedOtherFile, false);
		}
		m_instructions.SuppressedComponentLOD = "iLogic";
	}

	private void UpdateCopyButtonState()
	{
		bool hasSelectedFiles = multiFileSelectControl.HasSelectedFiles;
		copyButton.Enabled = hasSelectedFiles;
		projectsButton.Enabled = !hasSelectedFiles;
		elementHost1.Enabled = !hasSelectedFiles;
		if (hasSelectedFiles)
		{
			ToolTip1.SetToolTip(projectsButton, Properties.Resources.ProjectsButtonDisabledTooltip);
		}
		else
		{
			ToolTip1.SetToolTip(projectsButton, Properties.Resources.ProjectsButtonTooltip);
		}
	}

	private void fileList_FileCheckedChanged(object sender, FileCheckedEventArgs e)
	{
		if (_hasUncopyableReference)
		{
			return;
		}
		Cursor previousCursor = null;
		try
		{
			if (e.UserChecked)
			{
				numReferencedFiles = 0;
				_currentReferencedFiles.Clear();
				previousCursor = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;
			}
			if (iCopyUtil.GetInventorFileType((FileInfo)e.FileInfo) != FileTypeEnum.kUnknownFileType)
			{
				statusMessageLabel.Text = Properties.Resources.UpdatingReferencedFiles;
				_currentReferencedFiles.Add(e.FileInfo.FullName);
				GetLinkedDocs(e.FileInfo.FullName, e.IsChecked, ref numReferencedFiles);
			}
		}
		catch (Exception)
		{
			statusMessageLabel.Text = Properties.Resources.LinkedFilesError;
			if (!_hasUncopyableReference)
			{
				throw;
			}
		}
		finally
		{
			if (_hasUncopyableReference)
			{
				multiFileSelectControl.UnSelectAllFiles();
				_hasUncopyableReference = false;
			}
			UpdateCopyButtonState();
			if (e.UserChecked)
			{
				Cursor.Current = previousCursor;
				if (e.UserUncheckedReferencedFiles >= 0)
				{
					numUserUncheckedReferencedFiles = e.UserUncheckedReferencedFiles;
				}
				ReportReferencedFileCount(e.IsChecked);
			}
		}
	}

	private void ReportReferencedFileCount(bool selecting)
	{
		string text = "";
		if (numUserUncheckedReferencedFiles > 0)
		{
			text += string.Format(CultureInfo.CurrentCulture, Properties.Resources.ReferencedFilesManuallyDeselected, numUserUncheckedReferencedFiles);
			text += " ";
			statusMessageLabel.Font = new Font(statusMessageLabel.Font, FontStyle.Bold);
		}
		else
		{
			statusMessageLabel.Font = new Font(statusMessageLabel.Font, FontStyle.Regular);
		}
		if (numReferencedFiles == 0)
		{
			text += Properties.Resources.NoFilesReferenced;
		}
		else if (numReferencedFiles > 1)
		{
			text += string.Format(CultureInfo.CurrentCulture, selecting ? Properties.Resources.MultipleFilesSelected : Properties.Resources.MultipleFilesDeselected, numReferencedFiles);
		}
		else
		{
			text += string.Format(CultureInfo.CurrentCulture, selecting ? Properties.Resources.OneFileSelected : Properties.Resources.OneFileDeselected);
		}
		statusMessageLabel.Text = text;
	}

	private void GetLinkedDocs(string rootDoc, bool action, ref int numFilesAffected)
	{
		Document doc;
		using (new SetSilentOperation(m_inventorApp))
		{
			doc = iCopyUtil.FullyOpenDocument(ThisApplication, rootDoc, false);
		}
		try
		{
			GatherLinkedDocuments(doc, action, ref numFilesAffected);
		}
		catch (Exception)
		{
			if (_hasUncopyableReference)
			{
				throw;
			}
		}
		finally
		{
			doc.ReleaseReference();
		}
	}

	private void GatherLinkedDocuments(Document doc, bool action, ref int numFilesAffected)
	{
		foreach (Inventor.File item in doc.File.ReferencedFiles)
		{
			AddReferencedFile(item, action, ref numFilesAffected);
		}
		if (action && doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject && doc.SoftwareVersionSaved.Major <= 25 && System.Environment.GetEnvironmentVariable("iLogicDesignCopyOldSubstitutes") == null)
		{
			ModelStates modelStates = ModelStateUtils.GetModelStates(doc);
			if (modelStates != null)
			{
				foreach (ModelState modelState in modelStates)
				{
					if (modelState.ModelStateType == ModelStateTypeEnum.kSubstituteModelStateType)
					{
						statusMessageLabel.Text = string.Format(Properties.Resources.AssemblyWithSubstituteMustBeMigrated, System.IO.Path.GetFileName(doc.FullFileName));
						errorProvider1.SetError(multiFileSelectControl, statusMessageLabel.Text);
						errorProvider1.SetIconPadding(multiFileSelectControl, -32);
						_hasUncopyableReference = true;
					}
				}
			}
		}
		GetOtherReferences(doc, action, ref numFilesAffected);
	}

	private void AddReferencedFile(Inventor.File file, bool action, ref int numFilesAffected)
	{
		if (file == null)
		{
			return;
		}
		string fullFileName = file.FullFileName;
		if (!multiFileSelectControl.IsLibraryPath(fullFileName) && !_currentReferencedFiles.Contains(fullFileName))
		{
			_currentReferencedFiles.Add(fullFileName);
			if (multiFileSelectControl.SetFileSelected(new FileInfo(fullFileName), action))
			{
				numFilesAffected++;
			}
		}
	}

	private void GetOtherReferences(Document doc, bool action, ref int numFilesAffected)
	{
		foreach (ReferencedOLEFileDescriptor item in doc.ReferencedOLEFileDescriptors)
		{
			if ((int)item.OLEDocumentType != (int)OLEDocumentTypeEnum.kOLEDocumentEmbeddingObject && !multiFileSelectControl.IsLibraryPath(item.FullFileName) && System.IO.File.Exists(item.FullFileName) && multiFileSelectControl.SetFileSelected(new FileInfo(item.FullFileName), action))
			{
				numFilesAffected++;
			}
		}
	}

	private void projectsButton_Click(object sender, EventArgs e)
	{
		iCopyUtil.FullyReleaseDocumentReferences(m_inventorApp);
		m_inventorApp.CommandManager.ControlDefinitions["AppProjectsCmd"].Execute();
		ProjectSelector.LoadProjects(m_inventorApp);
	}

	private void sourceProjectPanel_MouseEnter(object sender, EventArgs e)
	{
		if (!projectsButton.Enabled)
		{
			DateTime now = DateTime.Now;
			if (!((now - timeShown).TotalSeconds < 1.0))
			{
				timeShown = now;
				string toolTip = ToolTip1.GetToolTip(projectsButton);
				ToolTip1.Show(toolTip, sourceProjectPanel, projectsButton.Width / 2, projectsButton.Height / 2, 5000);
			}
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
		components = new System.ComponentModel.Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
		ToolTip1 = new ToolTip(components);
		closeButton = new CommonButton();
		copyButton = new CommonButton();
		tableLayoutPanel5 = new TableLayoutPanel();
		helpButton1 = new CommonHelpButton();
		mainLayoutPanel = new TableLayoutPanel();
		sourceProjectGroupBox = new GroupBox();
		sourceProjectPanel = new TableLayoutPanel();
		elementHost1 = new CommonElementHost();
		inventorProjectSelector1 = new InventorProjectSelector();
		projectsButton = new CommonButton();
		filesToCopyGroupBox = new GroupBox();
		multiFileSelectControl = new MultipleFileSelectControl();
		statusStrip1 = new StatusStrip();
		statusMessageLabel = new ToolStripStatusLabel();
		errorProvider1 = new ErrorProvider(components);
		tableLayoutPanel5.SuspendLayout();
		mainLayoutPanel.SuspendLayout();
		sourceProjectGroupBox.SuspendLayout();
		sourceProjectPanel.SuspendLayout();
		filesToCopyGroupBox.SuspendLayout();
		statusStrip1.SuspendLayout();
		((ISupportInitialize)errorProvider1).BeginInit();
		SuspendLayout();
		ToolTip1.BackColor = SystemColors.InactiveCaptionText;
		resources.ApplyResources(closeButton, "closeButton");
		closeButton.CausesValidation = false;
		closeButton.DialogResult = DialogResult.Cancel;
		closeButton.Name = "closeButton";
		closeButton.Click += closeButton_Click;
		resources.ApplyResources(copyButton, "copyButton");
		copyButton.Name = "copyButton";
		copyButton.Click += copyButton_Click;
		resources.ApplyResources(tableLayoutPanel5, "tableLayoutPanel5");
		mainLayoutPanel.SetColumnSpan(tableLayoutPanel5, 2);
		tableLayoutPanel5.Controls.Add(closeButton, 4, 0);
		tableLayoutPanel5.Controls.Add(copyButton, 2, 0);
		tableLayoutPanel5.Controls.Add(helpButton1, 0, 0);
		tableLayoutPanel5.Name = "tableLayoutPanel5";
		helpButton1.AllowFocus = false;
		resources.ApplyResources(helpButton1, "helpButton1");
		helpButton1.ButtonStyle = BorderStyles.NoBorder;
		helpButton1.HelpTopic = "";
		helpButton1.Name = "helpButton1";
		resources.ApplyResources(mainLayoutPanel, "mainLayoutPanel");
		mainLayoutPanel.Controls.Add(tableLayoutPanel5, 0, 3);
		mainLayoutPanel.Controls.Add(sourceProjectGroupBox, 0, 0);
		mainLayoutPanel.Controls.Add(filesToCopyGroupBox, 0, 1);
		mainLayoutPanel.Name = "mainLayoutPanel";
		resources.ApplyResources(sourceProjectGroupBox, "sourceProjectGroupBox");
		sourceProjectGroupBox.Controls.Add(sourceProjectPanel);
		sourceProjectGroupBox.Name = "sourceProjectGroupBox";
		sourceProjectGroupBox.TabStop = false;
		resources.ApplyResources(sourceProjectPanel, "sourceProjectPanel");
		sourceProjectPanel.Controls.Add(elementHost1, 0, 0);
		sourceProjectPanel.Controls.Add(projectsButton, 1, 0);
		sourceProjectPanel.Name = "sourceProjectPanel";
		sourceProjectPanel.MouseEnter += sourceProjectPanel_MouseEnter;
		resources.ApplyResources(elementHost1, "elementHost1");
		elementHost1.Name = "elementHost1";
		elementHost1.Child = inventorProjectSelector1;
		resources.ApplyResources(projectsButton, "projectsButton");
		projectsButton.Name = "projectsButton";
		projectsButton.Click += projectsButton_Click;
		mainLayoutPanel.SetColumnSpan(filesToCopyGroupBox, 2);
		filesToCopyGroupBox.Controls.Add(multiFileSelectControl);
		resources.ApplyResources(filesToCopyGroupBox, "filesToCopyGroupBox");
		filesToCopyGroupBox.Name = "filesToCopyGroupBox";
		filesToCopyGroupBox.TabStop = false;
		resources.ApplyResources(multiFileSelectControl, "multiFileSelectControl");
		multiFileSelectControl.Name = "multiFileSelectControl";
		multiFileSelectControl.FileCheckedChanged += fileList_FileCheckedChanged;
		statusStrip1.GripStyle = ToolStripGripStyle.Visible;
		statusStrip1.Items.AddRange(new ToolStripItem[1] { statusMessageLabel });
		resources.ApplyResources(statusStrip1, "statusStrip1");
		statusStrip1.Name = "statusStrip1";
		statusMessageLabel.Name = "statusMessageLabel";
		resources.ApplyResources(statusMessageLabel, "statusMessageLabel");
		errorProvider1.ContainerControl = this;
		resources.ApplyResources(this, "$this");
		AutoScaleMode = AutoScaleMode.Font;
		CancelButton = closeButton;
		Controls.Add(mainLayoutPanel);
		Controls.Add(statusStrip1);
		FormBorderStyle = FormBorderStyle.SizableToolWindow;
		HelpButton = true;
		IconOptions.ShowIcon = false;
		MaximizeBox = false;
		Name = "MainForm";
		ShowInTaskbar = false;
		tableLayoutPanel5.ResumeLayout(false);
		tableLayoutPanel5.PerformLayout();
		mainLayoutPanel.ResumeLayout(false);
		mainLayoutPanel.PerformLayout();
		sourceProjectGroupBox.ResumeLayout(false);
		sourceProjectGroupBox.PerformLayout();
		sourceProjectPanel.ResumeLayout(false);
		sourceProjectPanel.PerformLayout();
		filesToCopyGroupBox.ResumeLayout(false);
		statusStrip1.ResumeLayout(false);
		statusStrip1.PerformLayout();
		((ISupportInitialize)errorProvider1).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}
}
