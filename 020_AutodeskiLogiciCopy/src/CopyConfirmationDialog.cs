/*
 * Edits a set of copy instructions through a form: the listed files are arranged into a folder
 * tree under the workspace folder, and the text boxes, check boxes and radio buttons write into
 * the same instructions object. Most edits store their value at once and restart a 400 ms timer.
 * Its single tick refreshes the tree, so nodes show their new target names, and re-checks which
 * buttons are enabled. Start runs a fixed chain of prompts, and only if all pass does it copy the
 * remaining control values into the instructions and save them. The constructor must set the root
 * folder and active project path before loading.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Autodesk.iLogic.iCopy
{
	[Common.Utility.PersistWindowState]
	public partial class CopyConfirmationDialog : CommonUI.UI.CommonForm
	{
		Inventor.Application m_inventorApp;
		/// <summary>
		/// Full name of the active project file, compared against the project file a new project
		/// would produce.
		/// </summary>
		string m_activeProjectIpjPath;
		Controls.FileTreeImageHelper m_imageHelper = new Controls.FileTreeImageHelper();
		/// <summary>
		/// Shared with every tree node and updated live by the text handlers, so the tree can show
		/// target names before Start is pressed.
		/// </summary>
		readonly Data.iCopyInstructions m_instructions;
		readonly DirectoryInfo m_rootFolder;
		/// <summary>
		/// The single child of the hidden root that is bound to the tree. It is the starting point
		/// for directory lookups and recursive updates.
		/// </summary>
		TargetDirectoryTreeListData m_rootNodeData;
		bool suppressValidation;
		/// <summary>
		/// Created on first use and disposed after each tick or on closing, so a null value means
		/// no refresh is scheduled.
		/// </summary>
		Timer destPathUpdateTimer;
		/// <summary>
		/// Set when a rename or path text changes. It lets key presses restart the timer only while
		/// a refresh is still owed.
		/// </summary>
		bool destinationNameChangePending;

		internal CopyConfirmationDialog(Inventor.Application inventorApp, Data.iCopyInstructions instructions)
		{
			InitializeComponent();
			// Set before the tree is loaded so that the first display already uses the custom
			// comparison.
			dataColumn.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;	// Custom sorting – see treeList1_CompareNodeValues()

			m_inventorApp = inventorApp;
			// Read once here. Later changes to the active project during the dialog are not seen.
			m_activeProjectIpjPath = m_inventorApp.DesignProjectManager.ActiveDesignProject.FullFileName;
			m_instructions = instructions;
			AdjustRenameColumnWidth();

			// Must be set before LoadFiles, because every directory lookup and the root test
			// compare against this folder.
			m_rootFolder = new DirectoryInfo(instructions.WorkspacePath);
			treeList1.SelectImageList = m_imageHelper.ImageList;
			// The tree is built before the controls are filled, because filling them starts
			// refreshes that read the tree nodes.
			LoadFiles();
			LoadFromInstructions();

			// Lets Cancel be pressed while a focused box holds an invalid value, since clicking it
			// won't trigger validation of that box.
			AdjustCausesValidation(cancelButton);
			UpdateRenameState();
			helpButton1.HelpTopic = "ILOGIC_DESIGN_COPY_SETTINGS.htm";
			helpButton1.SupportLightThemeOnly();
		}

		protected override void OnFormClosing(System.Windows.Forms.FormClosingEventArgs e)
		{
			// Stops the refresh timer so that no tick runs against a closing form.
			StopDestPathUpdateTimer();
			base.OnFormClosing(e);
		}

		protected override void OnFormClosed(System.Windows.Forms.FormClosedEventArgs e)
		{
			m_inventorApp = null;
			base.OnFormClosed(e);
		}

		void AdjustRenameColumnWidth()
		{
			using (System.Drawing.Graphics graphics = CreateGraphics())
			{
				var size = graphics.MeasureString(renameFlagColumn.Caption, Font);
				// The caption width plus 12 px of padding, with a floor of 30. For example, a 10
				// px caption gives 22, which is raised to 30, and a 40 px caption gives 52.
				int width = (int)(size.Width + 12);
				if (width < 30)
					width = 30;
				renameFlagColumn.Width = width;
			}
		}

		void UpdateButtonState()
		{
			// Start needs a destination folder. When a new project is chosen it also needs a
			// non-blank project name.
			startButton.Enabled = !string.IsNullOrEmpty(this.DestinationPath)
				&& (!this.createNewProjectRadioButton.Checked || !string.IsNullOrEmpty(this.DestinationProject));

			UpdateProjectCheckboxes();
		}

		void UpdateProjectCheckboxes()
		{
			// Runs while "create new project" is checked, and also while it is disabled, so a
			// disabled option is re-enabled once the destination stops matching the active
			// project.
			if (this.createNewProjectRadioButton.Checked || !this.createNewProjectRadioButton.Enabled)
			{
				// If the new destination path == the current path, they give the same results.
				var newIpjPath = iCopyUtil.GetNewIpjFilePath(this.DestinationPath, this.DestinationProject);
				// A new project file at the same path as the active one would just be the source
				// project, so the dialog switches to using the source project and blocks the other
				// choice.
				if (Common.Utility.PathUtilities.PathsAreEqual(newIpjPath, m_activeProjectIpjPath))
				{
					this.createNewProjectRadioButton.Checked = false; // Radio group, so this selects the other one.
					this.useSourceProjectRadioButton.Checked = true;
					this.createNewProjectRadioButton.Enabled = false;
				}
				else
				{
					this.createNewProjectRadioButton.Enabled = true;
				}
			}
		}

		// Although this setting seems innocuous, if the parent has CausesValidation == false
		// then the default inside the dialog is also false.  So we need to adjust the value.
		void AdjustCausesValidation(System.Windows.Forms.Control control)
		{
			// Only a control that opts out of validation needs its containers changed.
			if (control.CausesValidation)
				return;
			System.Windows.Forms.Control parent = control;
			// Walks up the chain of containers, turning off validation on each, until it reaches
			// the form itself or a control without a parent. The form keeps its own setting.
			while (true)
			{
				parent = parent.Parent;
				if (parent == this)
					break;
				parent.CausesValidation = control.CausesValidation;
				if (parent.Parent is null)
					break;
			}
		}

		#region Load from iCopyInstructions

		void LoadFiles()
		{
			// Create a root node to parent other nodes.
			var rootParent = new TargetDirectoryTreeListData(m_rootFolder, m_rootFolder, null, m_instructions);

			// Then the RootFolder node is pseudo-root. Its only child is root.
			m_rootNodeData = new TargetDirectoryTreeListData(m_rootFolder, m_rootFolder, rootParent, m_instructions);

			AddFiles(m_instructions.InventorFilesToCopy);
			AddFiles(m_instructions.OtherFilesToCopy);

			treeList1.DataSource = rootParent;
			treeList1.ExpandAll();
		}

		void AddFiles(Data.FilesToCopy filesToAdd)
		{
			foreach (var file in filesToAdd)
			{
				// Returns null for files outside the workspace folder. Such files are skipped and
				// never appear in the tree.
				var directoryNode = GetOrCreateDirectoryNode(file.FileInfo.Directory);
				if (directoryNode != null)
					AddFileNode(file, directoryNode);
			}
		}

		TargetDirectoryTreeListData GetOrCreateDirectoryNode(DirectoryInfo directory)
		{
			TargetDirectoryTreeListData? parentNode;
			// Builds the path top-down by recursion. For a file in <root>\A\B, the call for B asks
			// for A, A asks for the root, and the root stops the recursion, so A and then B are
			// found or created beneath it.
			if (IsRootFolder(directory))
			{
				// Special case – the dialog root folder. It's a tree within itself stored in m_rootNodeData.
				parentNode = null;
			}
			else
			{
				if (directory.Parent is not null)
					parentNode = GetOrCreateDirectoryNode(directory.Parent);
				else
					return null;
			}

			// Now we have a parent node, but it may not be expanded.
			return FindDirectoryNode(directory, parentNode)
				   ?? AddFolderNode(directory, parentNode);
		}

		TargetDirectoryTreeListData? FindDirectoryNode(DirectoryInfo directory, TargetDirectoryTreeListData? parentNode)
		{
			// A null parent stands for the workspace level, so the search starts from
			// m_rootNodeData.
			if (parentNode is null)
				parentNode = m_rootNodeData;
			return parentNode.FindDirectory(directory);
		}

		bool IsRootFolder(DirectoryInfo dir)
		{
			if (Common.Utility.PathUtilities.PathsAreEqual(dir.FullName, m_rootFolder.FullName))
				return true;
			else
				return false;
		}

		TargetDirectoryTreeListData? AddFolderNode(DirectoryInfo directory, TargetDirectoryTreeListData? parentNode)
		{
			// Only the workspace folder may be created without a parent. Any other directory needs
			// a parent node.
			if (parentNode is null && !IsRootFolder(directory))
				return null;

			return new TargetDirectoryTreeListData(directory, m_rootFolder, parentNode, m_instructions);
		}

		void AddFileNode(Data.FileToCopy file, TargetDirectoryTreeListData directoryNode)
		{
			// The new node is discarded, so linking it under directoryNode has to come from the
			// constructor's use of that argument.
			_ = new TargetFileTreeListData(file, directoryNode, m_instructions);
		}
		#endregion // Load from iCopyInstructions

		void treeList1_NodeCellStyle(object sender, DevExpress.XtraTreeList.GetCustomNodeCellStyleEventArgs e)
		{
			// Top-level nodes are shown in bold.
			if (e.Node.ParentNode is null)
				e.Appearance.Font = new System.Drawing.Font(e.Appearance.Font, System.Drawing.FontStyle.Bold);
		}

		void treeList1_CustomNodeCellEdit(object sender, DevExpress.XtraTreeList.GetCustomNodeCellEditEventArgs e)
		{
			// Folders have no rename check box.
			if (e.Column == renameFlagColumn && e.Node.GetValue(dataColumn) is DirectoryInfo)
				e.RepositoryItem = emptyEdit;
		}

		void btnBrowse_Click(object sender, EventArgs e)
		{
			string newPath = null;

			// When creating new project, browse to get anything.
			// When not creating new project, browse to root folder because
			// target project must be a descendent of the root folder.
			using var browger = new System.Windows.Forms.FolderBrowserDialog();
			// With a new project any folder can be chosen. Otherwise browsing starts at the
			// workspace folder, because the target must lie beneath it.
			if (!this.createNewProjectRadioButton.Checked)
			{
				browger.SelectedPath = m_rootFolder.FullName;
			}

			browger.Description = Properties.Resources.BrowseDestinationPathPrompt;
			if (browger.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				newPath = browger.SelectedPath;
			}

			// A cancelled browse leaves newPath null, so the current destination is kept.
			if (!string.IsNullOrEmpty(newPath))
			{
				// Assigning the text raises TextChanged, which validates the path, fills in the
				// project name and schedules a refresh.
				DestinationPath = newPath;
			}
		}

		void btnStart_Click(object sender, EventArgs e)
		{
			// Setting DialogResult to None keeps the form open so the user can correct the
			// settings. The instructions are only updated when every check passes.
			if (!ReadyToStart())
				this.DialogResult = DialogResult.None;
			else
				UpdateInstructions();
		}

		bool ReadyToStart()
		{
			// Order is important.
			// If early tests fail, don't bother with later ones.
			bool okToProceed = WarnAboutSuppressedComponents();
			if (!okToProceed)
				return false;

			// Don't get overwrite warning if there would be a collision.
			if (HaveDestinationNameCollisions())
				return false;

			if (okToProceed)
			{
				// Ask about overwriting project file (if new project is to be written).
				var result = ConfirmOverwriteProject();
				if (result == OverwriteWanted.No)
					return false;

				// Ask about overwriting save copy as files.
				if (result != OverwriteWanted.Yes)
					if (ConfirmOverwriteFiles() == OverwriteWanted.No)
						return false;
			}

			return true;
		}

		bool WarnAboutSuppressedComponents()
		{
			// Include rules is mutually exclusive with not deleting suppressed components in output.
			// Select include rules -> selection is removed.
			// If you dismiss the warning, then the selection is restored, but deleting suppressed
			// components is turned off.  We don't show the message in that case.
			if (removeSuppressedComponentsChk.Checked && !deleteRuleChk.Checked)
			{
				int result = m_inventorApp.CommandManager.PromptMessage(
						Properties.Resources.DeleteSuppressedComponentWarningMsg,
						(int)Inventor.PromptMessageTypeEnum.kWarningMessage,
						DisplayName: Properties.Resources.DesignCopyWarningCaption,
						ButtonType: (int)Inventor.PromptMessageButtonTypeEnum.kOkCancelButton,
						Restrictions: Inventor.PromptMessageRestrictionsEnum.kNoPromptMessageRestrictions,
						ExternalObject: null);
				// In C# this returns an int, not a PromptMessageOptionsEnum value (they're numerically equal).
				if (result == (int)Inventor.PromptMessageOptionsEnum.kOptionCancel) // cancelled
					return false;
			}

			return true;
		}

		#region iCopyInstrustions accessors
		void LoadFromInstructions()
		{
			// Turns off path validation while the saved values are loaded, so a blank saved
			// destination shows no error and the project name box is not overwritten during
			// loading.
			suppressValidation = true;
			this.CopiedFilePrefix = m_instructions.CopiedFilePrefix;
			this.CopiedFileSuffix = m_instructions.CopiedFileSuffix;
			this.ToBeReplacedSubstring = m_instructions.ToBeReplacedSubstring;
			this.ReplacementSubstring = m_instructions.ReplacementSubstring;
			this.caseSensitiveCheckBox.Checked = m_instructions.CaseSensitiveReplacement;
			DestinationPath = m_instructions.DestinationPath;
			renameOtherCheckBox.Checked = m_instructions.RenameOtherFiles;
			deleteRuleChk.Checked = m_instructions.DeleteRulesInOutput;
			updatePartNumberChk.Checked = m_instructions.UpdatePartNumberInOutput;
			removeSuppressedComponentsChk.Checked = m_instructions.RemoveSuppressedComponentsInOutput;
			suppressValidation = false;

			// These run after validation is turned back on so that button and project states
			// reflect the fully loaded values.
			UpdateLodTextBoxState();
			UpdateButtonState();
		}

		void UpdateInstructions()
		{
			m_instructions.CopiedFilePrefix = this.CopiedFilePrefix;
			m_instructions.CopiedFileSuffix = this.CopiedFileSuffix;
			m_instructions.DestinationPath = this.DestinationPath;
			m_instructions.RenameOtherFiles = renameOtherCheckBox.Checked;
			m_instructions.CreateNewProject = this.createNewProjectRadioButton.Checked;
			// The project name is stored only when a new project is being created. Otherwise the
			// earlier stored name stays.
			if (m_instructions.CreateNewProject)
				m_instructions.NewProjectName = this.txtNewProjectName.Text.Trim();
			m_instructions.DeleteRulesInOutput = deleteRuleChk.Checked;
			m_instructions.UpdatePartNumberInOutput = updatePartNumberChk.Checked;
			m_instructions.RemoveSuppressedComponentsInOutput = false;
			m_instructions.SuppressedComponentLOD = string.Empty;
			m_instructions.SaveToSettings();
		}
		#endregion // iCopyInstructions accessors

		string CopiedFilePrefix
		{
			// Only leading spaces are removed, so a space at the end of the prefix, next to the
			// file name, is kept. For example, "  ab " gives "ab ".
			get => txtPrefix.Text.TrimStart();
			set => txtPrefix.Text = value;
		}

		string CopiedFileSuffix
		{
			// Only trailing spaces are removed, so a space at the start of the suffix, next to the
			// file name, is kept.
			get => txtSuffix.Text.TrimEnd();
			set => txtSuffix.Text = value;
		}

		string ToBeReplacedSubstring
		{
			get => txtToReplace.Text;
			set => txtToReplace.Text = value;
		}

		string ReplacementSubstring
		{
			get => txtReplacement.Text;
			set => txtReplacement.Text = value;
		}

		string DestinationPath
		{
			get => txtNewDesignPath.Text.Trim();
			set => txtNewDesignPath.Text = value;
		}

		string DestinationProject
		{
			get
			{
				return txtNewProjectName.Text.Trim();
			}
		}

		bool ValidateNewDesignPath()
		{
			// During loading every path counts as valid and no error is set.
			if (suppressValidation) return true;

			if (string.IsNullOrEmpty(DestinationPath))
			{
				errorProvider1.SetError(txtNewDesignPath, Properties.Resources.ErrorBlankDestinationDirectory);
				return false;
			}
			else
			{
				try
				{
					// An ArgumentException from this constructor marks the path as invalid.
					// Otherwise the project name box follows the last folder name, for example
					// C:\Work\Gear gives "Gear".
					DirectoryInfo dir = new DirectoryInfo(DestinationPath);
					this.txtNewProjectName.Text = dir.Name;
				}
				catch (ArgumentException)
				{
					errorProvider1.SetError(txtNewDesignPath, Properties.Resources.ErrorInvalidDestinationDirectory);
					return false;
				}
			}

			errorProvider1.SetError(txtNewDesignPath, string.Empty);
			return true;
		}

		void txtNewDesignPath_TextChanged(object sender, EventArgs e)
		{
			// Only a valid path is stored. The refresh is scheduled either way, so the buttons are
			// re-evaluated after typing stops.
			if (ValidateNewDesignPath())
				m_instructions.DestinationPath = DestinationPath;
			StartDestPathUpdateTimer(true);
		}

		void txtNewProjectName_TextChanged(object sender, EventArgs e)
		{
			UpdateButtonState();
		}

		// Reset a timer when this is called.
		// Things that will hold off updates: typing more text.

		void StartDestPathUpdateTimer(bool changed)
		{
			// Don't do anything besides start the timer.
			if (changed)
				destinationNameChangePending = true;
			else if (!destinationNameChangePending)
				return;

			if (destPathUpdateTimer is null)
			{
				destPathUpdateTimer = new Timer();
				destPathUpdateTimer.Interval = 400;
				destPathUpdateTimer.Tick += destPathUpdateTimer_Tick;
			}
			else
			{
				// Stopping and restarting resets the 400 ms count, so continued typing keeps
				// delaying the refresh until it stops.
				destPathUpdateTimer.Stop();
			}
			destPathUpdateTimer.Start();
		}
		void StopDestPathUpdateTimer()
		{
			if (destPathUpdateTimer is not null)
			{
				destPathUpdateTimer.Stop();
				destPathUpdateTimer.Dispose();
				destPathUpdateTimer = null;
			}
		}

		void destPathUpdateTimer_Tick(object sender, EventArgs e)
		{
			// Once only.
			StopDestPathUpdateTimer();
			destinationNameChangePending = false;

			// Just in case for some reason we got a callback after the form was closed.
			if (this.IsDisposed)
				return;	// Silent.

			UpdateTargetPaths();
			UpdateButtonState();
		}

		// *** Events that use UpdateButtonState().
		void createNewProjectRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only one event handler needed for this group of radio buttons.
			txtNewProjectName.Enabled = createNewProjectRadioButton.Checked;
			UpdateButtonState();
		}

		// *** Handlers that do not change which optional controls are available. ***
		void removeSuppressedComponentsChk_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateLodTextBoxState();
		}
		// *** End of handlers that do not change which optional controls are available. ***

		void UpdateLodTextBoxState()
		{
		}

		bool ValidatePrefixOrSuffix(object sender)
		{
			var box = (TextBox)sender;
			// The text is trimmed only for this check. A blank value is valid and clears any
			// earlier error.
			var name = box.Text.Trim();
			if (!string.IsNullOrEmpty(name))
			{
				// Any character that is invalid in a file name rejects the value. It is then not
				// stored and no refresh is scheduled, but the error stays until the text becomes
				// valid.
				if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
				{
					string message = Properties.Resources.ErrorInvalidCharacters;
					errorProvider1.SetError(box, message);
					return false;
				}
			}
			errorProvider1.SetError(box, string.Empty);
			return true;
		}

		void txtPrefix_TextChanged(object sender, EventArgs e)
		{
			if (ValidatePrefixOrSuffix(sender))
			{
				m_instructions.CopiedFilePrefix = this.CopiedFilePrefix;
				StartDestPathUpdateTimer(true);
			}
			UpdateRenameState();
		}

		void txtSuffix_TextChanged(object sender, EventArgs e)
		{
			if (ValidatePrefixOrSuffix(sender))
			{
				m_instructions.CopiedFileSuffix = this.CopiedFileSuffix;
				StartDestPathUpdateTimer(true);
			}
			UpdateRenameState();
		}

		void txtToReplace_TextChanged(object sender, EventArgs e)
		{
			// The text to replace is stored without a character check, because it only has to
			// match existing names.
			m_instructions.ToBeReplacedSubstring = this.ToBeReplacedSubstring;
			StartDestPathUpdateTimer(true);
			UpdateRenameState();
		}

		void txtReplacement_TextChanged(object sender, EventArgs e)
		{
			// The replacement becomes part of new file names, so it gets the same file name
			// character check as the prefix and suffix.
			if (ValidatePrefixOrSuffix(sender))
			{
				m_instructions.ReplacementSubstring = this.ReplacementSubstring;
				StartDestPathUpdateTimer(true);
			}
			UpdateRenameState();
		}

		void txtPrefix_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			StartDestPathUpdateTimer(false);
		}

		void txtSuffix_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			StartDestPathUpdateTimer(false);
		}

		void txtNewDesignPath_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			StartDestPathUpdateTimer(false);
		}

		// *** End of handlers that do not change which optional controls are available. ***

		void UpdateRenameState()
		{
			// A replacement string alone does not count, because with nothing to replace it
			// changes no names.
			bool hasRename = !string.IsNullOrEmpty(this.CopiedFilePrefix)
						  || !string.IsNullOrEmpty(this.CopiedFileSuffix)
						  || !string.IsNullOrEmpty(this.ToBeReplacedSubstring);
			renameFlagColumn.Visible = hasRename;
			renameOtherCheckBox.Enabled = hasRename;
		}

		void caseSensitiveCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			m_instructions.CaseSensitiveReplacement = caseSensitiveCheckBox.Checked;
			UpdateTargetPaths();
		}

		void renameOtherCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			m_instructions.RenameOtherFiles = renameOtherCheckBox.Checked;
			UpdateOtherFileRenameFlags();
			UpdateTargetPaths();
		}

		// Go through the tree of nodes, and refresh the names each file would have if copied.
		void UpdateTargetPaths()
		{
			using (var waiter = new Common.Utility.WaitCursor())
				treeList1.RefreshDataSource();
		}

		void UpdateOtherFileRenameFlags()
		{
			// Copies the "rename other files" choice to every file node before the tree is
			// refreshed, so the check boxes show the new value.
			m_rootNodeData.DoActionRecursive(UpdateOtherFileRenameFlag);
			treeList1.RefreshDataSource();
		}

		void UpdateOtherFileRenameFlag(DevExpress.XtraTreeList.TreeList.IVirtualTreeListData node)
		{
			// Only files whose type is unknown to the host application follow the "rename other
			// files" setting. Flags on other files are left as the user set them.
			if (node is TargetFileTreeListData file && file.FileType == Inventor.FileTypeEnum.kUnknownFileType)
				file.RenameFile = m_instructions.RenameOtherFiles;
		}

		// *** TreeList Event Handlers ***

		void treeList1_CompareNodeValues(object sender, DevExpress.XtraTreeList.CompareNodeValuesEventArgs e)
		{
			e.Result = iCopy.Controls.FileSorter.Compare(e.NodeValue1, e.NodeValue2);
		}

		void repositoryItemRenameCheckEdit_CheckedChanged(object sender, EventArgs e)
		{
			// Posts the check box value to its node at once instead of waiting until the cell
			// loses focus.
			treeList1.PostEditor();
		}

		void treeList1_GetSelectImage(object sender, DevExpress.XtraTreeList.GetSelectImageEventArgs e)
		{
			// File rows hold a FileInfoEx and folder rows hold a DirectoryInfo. Any other value
			// keeps the default image.
			var file = e.Node.GetValue(dataColumn) as Common.Utility.FileInfoEx;
			if (file is not null)
				e.NodeImageIndex = m_imageHelper.GetImageIndex((FileInfo)file);
			else if (e.Node.GetValue(dataColumn) is DirectoryInfo dir)
				e.NodeImageIndex = m_imageHelper.GetImageIndex(dir);
		}

		OverwriteWanted ConfirmOverwriteProject()
		{
			// There is nothing to overwrite unless a new project is chosen and both the name and
			// the folder are non-blank.
			if (!createNewProjectRadioButton.Checked)
				return OverwriteWanted.DoesNotApply;
			if (string.IsNullOrEmpty(DestinationProject))
				return OverwriteWanted.DoesNotApply;
			if (string.IsNullOrEmpty(DestinationPath))
				return OverwriteWanted.DoesNotApply;

			string newProjectPathname = iCopyUtil.GetNewIpjFilePath(DestinationPath, DestinationProject);
			if (File.Exists(newProjectPathname))
			{
				var response = CommonUI.UI.OurMessageBox.Show(
						string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.NewProjectAlreadyExists, DestinationProject),
						Properties.Resources.DesignCopyWarningCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
				return response == DialogResult.OK ? OverwriteWanted.Yes : OverwriteWanted.No;
			}
			else
			{
				return OverwriteWanted.DoesNotApply;
			}

		}

		OverwriteWanted ConfirmOverwriteFiles()
		{
			var counter = new FileOverwiteCounter(m_instructions);
			if (counter.OverwriteCount > 0)
			{
				string message;
				if (counter.OverwriteCount > 1)
				{
					message = string.Format(System.Globalization.CultureInfo.CurrentCulture,
						Properties.Resources.DestinationFilesAlreadyExist, counter.FirstOverwriteName, counter.OverwriteCount - 1);
					message += Environment.NewLine + Properties.Resources.DestinationFilesOkToOverwrite;
				}
				else
				{
					message = string.Format(System.Globalization.CultureInfo.CurrentCulture,
						Properties.Resources.DestinationFileAlreadyExists, counter.FirstOverwriteName);
					message += Environment.NewLine + Properties.Resources.DestinationFileOkToOverwrite;
				}

				var response = CommonUI.UI.OurMessageBox.Show(message,
					Properties.Resources.DesignCopyWarningCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
				return response == DialogResult.OK ? OverwriteWanted.Yes : OverwriteWanted.No;
			}
			else
				return OverwriteWanted.DoesNotApply;
		}

		bool HaveDestinationNameCollisions()
		{
			var collisionDetector = new DestinationCollisionDetector(m_instructions);
			if (collisionDetector.CollidingNames.Count > 0)
			{
				string message = string.Format(System.Globalization.CultureInfo.CurrentCulture,
					Properties.Resources.DestinationNameCollision, collisionDetector.CollidingNames.Count * 2) + Environment.NewLine + Environment.NewLine;
				message += string.Format(System.Globalization.CultureInfo.CurrentCulture,
						Properties.Resources.DestinationNameCollisionFirstName, collisionDetector.CollidingNames.First());
				CommonUI.UI.OurMessageBox.Show(message,
					Properties.Resources.DesignCopyWarningCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return true;
			}
			else
				return false;
		}

	}
}
