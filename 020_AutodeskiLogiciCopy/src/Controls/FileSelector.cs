#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.CommonUI.Resources;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

#endregion

namespace Autodesk.iLogic.iCopy.Controls
{
	/// <summary>
	/// Folder tree with lazily loaded contents. The checked set is the union of files the user
	/// checked, files auto-checked through SetFileChecked, and every filtered file under a folder
	/// node in the Checked state.
	/// </summary>
	public class FileSelector : DevExpress.XtraEditors.XtraUserControl
	{
		private DirectoryInfo m_rootDirectory;
		private readonly FileTreeImageHelper m_imageHelper = new FileTreeImageHelper();

		// Per-file count of how many times the file has been auto-checked.
		private readonly Dictionary<FileInfoEx, int> AutoCheckedFiles =
			new Dictionary<FileInfoEx, int>(new FileInfoExComparer());
		// Files the user has directly checked.
		private readonly List<FileInfoEx> UserCheckedFiles = new List<FileInfoEx>();
		/// <summary>
		/// Auto-checked files the user later unchecked. A user re-check restores one auto-check
		/// count for them, and their count travels with every FileCheckedChanged event.
		/// </summary>
		private readonly List<FileInfoEx> UserUncheckedReferencedFiles = new List<FileInfoEx>();
		/// <summary>
		/// Set while UncheckAll runs so AfterCheckNode skips cascading and bookkeeping; the lists
		/// are cleared wholesale afterwards.
		/// </summary>
		private bool _inUnCheckAllOperation = false;

		private System.ComponentModel.IContainer components = null;
		private TreeList treeList1;
		private TreeListColumn displayNameColumn;
		private TreeListColumn dataColumn;

		public FileSelector()
		{
			InitializeComponent();
			treeList1.SelectImageList = m_imageHelper.ImageList;

			// Sort through the CompareNodeValues handler: folders first, then files.
			this.dataColumn.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
		}

		public event EventHandler<FileCheckedEventArgs> FileCheckedChanged;

		public void SetRootDirectory(DirectoryInfo rootDirectory)
		{
			m_rootDirectory = rootDirectory;
			AddFolderNode(rootDirectory, null);
		}

		public void BeginUpdate()
		{
			// no-op. Not needed for treelist implementation
		}

		public void EndUpdate()
		{
			ExpandRootNodes();
		}

		public bool IsEmpty
		{
			get { return false; }
		}

		private void ExpandRootNodes()
		{
			for (int i = 0; i < treeList1.Nodes.Count; i++)
			{
				treeList1.Nodes[i].Expanded = true;
			}
		}

		public void Clear()
		{
			treeList1.Nodes.Clear();
			AutoCheckedFiles.Clear();
			UserCheckedFiles.Clear();
		}

		public void UnCheckAllNodes()
		{
			_inUnCheckAllOperation = true;
			try
			{
				// uncheck all nodes
				treeList1.UncheckAll();
			}
			finally
			{
				_inUnCheckAllOperation = false;
			}

			//remove all existing selected files
			AutoCheckedFiles.Clear();
			UserCheckedFiles.Clear();
		}

		public bool HasCheckedFiles
		{
			get
			{
				return
				    (UserCheckedFiles.Count > 0 || AutoCheckedFiles.Count > 0);
			}
		}

		/// <summary>
		/// Rebuilt on every access and may read the disk for checked folders. The set uses
		/// case-insensitive full paths, so a file reached more than one way appears once.
		/// </summary>
		public IEnumerable<FileInfoEx> CheckedFiles
		{
			get
			{
				var fileSet = new HashSet<FileInfoEx>(UserCheckedFiles, new FileInfoExComparer());
				foreach (FileInfoEx file in AutoCheckedFiles.Keys)
				{
					fileSet.Add(file);
				}
				// A Checked folder adds files straight from disk, including files whose nodes were
				// never loaded into the tree.
				AddFilesFromCheckedDirectories(fileSet, treeList1.Nodes);
				return fileSet;
			}
		}

		private void AddFilesFromCheckedDirectories(HashSet<FileInfoEx> fileSet,TreeListNodes nodes)
		{

			foreach (TreeListNode childNode in nodes)
			{
				var dirInfo = childNode.GetValue(dataColumn) as DirectoryInfo;
				// simply ignore other nodes
				if (dirInfo == null)
					continue;

				switch (childNode.CheckState)
				{
					case CheckState.Unchecked:
						// nothing to do since everything is unchecked                 
						break;
					case CheckState.Checked:
						// add all files within the folder recursively
						AddDescendantFilesFromDirectory(fileSet, dirInfo);
						break;
					// An Indeterminate folder adds only its Checked subfolders here; its
					// individually checked files come from the two lists above.
					case CheckState.Indeterminate:
						// add all files within this folder, including files already selected and the checked subfolders
						AddFilesFromCheckedDirectories(fileSet, childNode.Nodes);
						break;
				}
			}
		}

		/// <summary>
		/// Exceptions from GetFiles or GetDirectories are not caught here and reach the caller of
		/// CheckedFiles.
		/// </summary>
		private void AddDescendantFilesFromDirectory(HashSet<FileInfoEx> fileSet, DirectoryInfo dirInfo)
		{
			// Directory filter can veto the whole subtree.
			if (!ShouldIncludeDirectory(dirInfo))
				return;
			foreach (FileInfo fileInfo in dirInfo.GetFiles())
			{
				if (ShouldIncludeFile(fileInfo))
					fileSet.Add(new FileInfoEx(fileInfo));
			}
			foreach (DirectoryInfo subDirInfo in dirInfo.GetDirectories())
			{
				AddDescendantFilesFromDirectory(fileSet, subDirInfo);
			}
		}

		/// <summary>
		/// Auto-check entry point with a per-file count. For example, two documents referencing one
		/// file give a count of 2; the first uncheck leaves 1 and returns false without touching
		/// the tree; the second removes it, updates the tree and returns true.
		/// </summary>
		public bool SetFileChecked(FileInfo file, bool newState)
		{
			var fileInfo = new FileInfoEx(file);

			// Keep a per-file count of auto-checks. Only the first check and the last
			// uncheck go on to update the tree.
			if (newState)
			{
				if (AutoCheckedFiles.TryGetValue(fileInfo, out int refs))
				{
					AutoCheckedFiles[fileInfo] = refs + 1;
					return false;
				}
				AutoCheckedFiles[fileInfo] = 1;
			}
			else
			{
				// Unchecking a file that was never auto-checked still falls through to update the
				// tree and raise the event.
				if (AutoCheckedFiles.TryGetValue(fileInfo, out int refs))
				{
					if (refs > 1)
					{
						AutoCheckedFiles[fileInfo] = refs - 1;
						return false;
					}
					AutoCheckedFiles.Remove(fileInfo);
				}
			}

			FileCheckOperation operation = new FileCheckOperation(fileInfo, newState);
			treeList1.NodesIterator.DoOperation(operation);
			if (null != operation.FoundNode)
			{
				if (operation.ChangedState)
				{
					// Parents are recomputed only when the node's state actually flipped.
					SetCheckedParentNodes(operation.FoundNode, operation.FoundNode.CheckState);
				}
			}
			else
			{
				// The file isn't loaded in the tree yet. Mark its folder chain so the
				// folders show as Indeterminate.
				SetDirectoryChecked(fileInfo.Directory, newState, CheckState.Indeterminate);
			}

			// Raised with userChecked false. It is not raised when the node was found already in
			// the requested state.
			if (operation.FoundNode == null || operation.ChangedState)
				RaiseFileCheckedChanged(fileInfo, newState, false);

			return true;
		}

		private bool IsRootDirectory(DirectoryInfo dir)
		{
			return PathUtilities.PathsAreEqual(dir.FullName, m_rootDirectory.FullName);
		}

		private TreeListNode FindSubdirectoryNode(TreeListNodes nodes, DirectoryInfo subdir)
		{
			foreach (TreeListNode childNode in nodes)
			{
				var dirInfo = childNode.GetValue(dataColumn) as DirectoryInfo;
				if (null != dirInfo)
				{
					if (PathUtilities.PathsAreEqual(dirInfo.FullName, subdir.FullName))
					{
						return childNode;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the node for directory, or null when no node chain from the root reaches it, for
		/// example a directory outside the root or a folder hidden by DirectoryFilter.
		/// </summary>
		private TreeListNode SetDirectoryChecked(DirectoryInfo directory, bool childChecked, CheckState state)
		{
			bool isRootDirectory = IsRootDirectory(directory);
			TreeListNode parentNode = null;
			if (!isRootDirectory)
			{
				// Recurse upwards to the root first, so that expanding the chain fills in
				// empty stubs that the downward subdirectory search below can find.
				if (directory.Parent != null)
					parentNode = SetDirectoryChecked(directory.Parent, childChecked, state);
			}
			TreeListNodes nodesToSearch = isRootDirectory ? treeList1.Nodes :
				(parentNode != null) ? parentNode.Nodes : null;
			if (nodesToSearch != null)
			{
				// For the root, nodesToSearch has no parent node, so this returns at once.
				// Otherwise it loads the parent's children so the directory's node exists before
				// the search.
				LoadFolderContents(directory.Parent, nodesToSearch);
				TreeListNode node = FindSubdirectoryNode(nodesToSearch, directory);
				if (null != node)
				{
					if (!childChecked && state == CheckState.Indeterminate)
					{
						// The folder stays Indeterminate while it still holds auto-checked
						// files; otherwise it falls back to unchecked.
						node.CheckState = AnyAutoCheckedFilesInDirectory(directory)
							? CheckState.Indeterminate
							: CheckState.Unchecked;
					}
					else
						node.CheckState = state;
				}
				return node;
			}
			return null;
		}

		// True if any file under `directory` (recursive) is currently in AutoCheckedFiles.
		private bool AnyAutoCheckedFilesInDirectory(DirectoryInfo directory)
		{
			foreach (FileInfoEx f in AutoCheckedFiles.Keys)
			{
				if (f.FullName.StartsWith(directory.FullName.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar,
					StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}

		private void treeList1_BeforeExpand(object sender, BeforeExpandEventArgs e)
		{
			LoadFolderContents(e.Node);
		}

		/// <summary>
		/// A non-null Tag marks a node whose children are loaded (or that has none), so each folder
		/// is read from disk at most once.
		/// </summary>
		private void LoadFolderContents(TreeListNode node)
		{
			if (node.Tag != null)
				return;

			DirectoryInfo dir = node.GetValue(dataColumn) as DirectoryInfo;
			if (dir == null)
				return;

			LoadFolderContents(dir, node.Nodes);
		}

		/// <summary>
		/// A collection with no parent node is the top level; the root node itself comes from
		/// SetRootDirectory, not from here.
		/// </summary>
		private void LoadFolderContents(DirectoryInfo dir, TreeListNodes nodeList)
		{
			TreeListNode parentNode = nodeList.ParentNode;
			if (parentNode == null || parentNode.Tag != null)
				return;

			// Appending nodes can scroll the tree; the top row is restored afterwards.
			int topNodeIndex = treeList1.TopVisibleNodeIndex;
			treeList1.BeginUnboundLoad();
			try
			{
				LoadSubfolders(dir, parentNode);
				LoadFiles(dir, parentNode);

			}
			finally
			{
				// Marked loaded even if loading threw, so a failing folder is not retried on every
				// expand.
				parentNode.Tag = true;
				treeList1.EndUnboundLoad();
				treeList1.TopVisibleNodeIndex = topNodeIndex;
			}
		}

		/// <summary>
		/// Decides whether a folder gets an expander and stops at the first match. Exceptions
		/// propagate; inside LoadSubfolders they cause that subfolder to be skipped.
		/// </summary>
		private bool HasAnyContentToShow(DirectoryInfo dir)
		{
			foreach (DirectoryInfo subdir in dir.GetDirectories())
			{
				if (ShouldIncludeDirectory(subdir))
					return true;
			}
			foreach (FileInfo fi in dir.GetFiles())
			{
				if (ShouldIncludeFile(fi))
					return true;
			}
			return false;

		}

		private void LoadSubfolders(DirectoryInfo dir, TreeListNode dirNode)
		{
			try
			{
				foreach (DirectoryInfo subdir in dir.GetDirectories())
				{
					try
					{
						if (!ShouldIncludeDirectory(subdir))
							continue;
						AddFolderNode(subdir, dirNode);
					}
					catch
					{
						// ignore invalid directories (filter, reparse points, access denied, etc.)
					}
				}
			}
			catch
			{
				// ignore
			}
		}

		private void LoadFiles(DirectoryInfo dir, TreeListNode dirNode)
		{
			try
			{
				TreeListNode lastTreelistNode = null;
				foreach (FileInfo file in dir.GetFiles())
				{
					if (!ShouldIncludeFile(file))
						continue;
					lastTreelistNode = AddFileNode(file, dirNode);
				}

				// Update the parent folders' check state from the loaded files.
				if (lastTreelistNode != null)
					SetCheckedParentNodes(lastTreelistNode, lastTreelistNode.CheckState);
			}
			catch
			{
				// ignore
			}
		}

		/// <summary>
		/// Optional predicate invoked when populating the tree. Files for which the
		/// predicate returns <c>false</c> are not shown in the tree and cannot be
		/// checked.
		/// </summary>
		internal Predicate<FileInfo> FileFilter { get; set; }

		/// <summary>
		/// Optional predicate for folders under the root. Return false to hide a directory node and all of its descendants.
		/// </summary>
		internal Predicate<DirectoryInfo> DirectoryFilter { get; set; }

		private bool ShouldIncludeFile(FileInfo file)
		{
			return FileFilter == null || FileFilter(file);
		}

		private bool ShouldIncludeDirectory(DirectoryInfo dir)
		{
			return DirectoryFilter == null || DirectoryFilter(dir);
		}

		private TreeListNode AddFolderNode(DirectoryInfo dir, TreeListNode parent)
		{
			// Absolute path for the root, tail segment for children - path-free display.
			string displayName = parent == null ? dir.FullName : dir.Name;
			TreeListNode node = treeList1.AppendNode(new object[] { displayName, dir }, parent);
			node.HasChildren = HasAnyContentToShow(dir);
			if (!node.HasChildren)
				node.Tag = true; // so that we don't try to load its children when the user expands it

			// A new folder under a checked parent starts checked, so lazily loaded content matches
			// what CheckedFiles already reports from disk.
			if (parent != null && parent.Checked)
				node.Checked = true; // inherit from parent
			else if (DirectoryContainsCheckedFile(dir))
				node.CheckState = CheckState.Indeterminate;

			node.ImageIndex = node.SelectImageIndex = m_imageHelper.GetImageIndex(dir);
			return node;
		}

		private bool DirectoryContainsCheckedFile(DirectoryInfo dir)
		{
			return false;
		}

		private TreeListNode AddFileNode(FileInfo file, TreeListNode parent)
		{
			var fileInfo = new FileInfoEx(file);
			TreeListNode node = treeList1.AppendNode(new object[] { file.Name, fileInfo }, parent);

			node.HasChildren = false;

			if (parent.Checked)
				node.Checked = true; // inherit from parent
			// A file auto-checked before its folder was loaded shows as checked once it appears.
			if (AutoCheckedFiles.ContainsKey(fileInfo))
				node.Checked = true;

			node.ImageIndex = node.SelectImageIndex = m_imageHelper.GetImageIndex(file);
			return node;
		}

		/// <summary>
		/// User clicks cycle between two states only: Checked goes to Unchecked, while Unchecked or
		/// Indeterminate goes to Checked, so clicking a partial folder checks all of it.
		/// </summary>
		private void treeList1_BeforeCheckNode(object sender, CheckNodeEventArgs e)
		{
			if (e.PrevState == CheckState.Checked)
			{
				// don't ever leave the tree to think we're going to allow partial checking of references,
				// which we don't allow.
				e.State = CheckState.Unchecked;
			}
			else
			{
				e.State = CheckState.Checked;
			}
		}

		/// <summary>
		/// Also invoked directly by SetCheckedChildNodes for every descendant. A folder click
		/// therefore loads, cascades and raises one user-checked event per file beneath it.
		/// </summary>
		private void treeList1_AfterCheckNode(object sender, NodeEventArgs e)
		{
			if (_inUnCheckAllOperation)
				return;

			// Load first so the cascade below reaches files that were not yet shown.
			LoadFolderContents(e.Node);
			SetCheckedChildNodes(e.Node, e.Node.CheckState);
			SetCheckedParentNodes(e.Node, e.Node.CheckState);

			var nodeFile = e.Node.GetValue(dataColumn) as FileInfoEx;
			if (nodeFile != null)
			{
				if (e.Node.Checked)
				{
					// User-driven check.
					if (!UserCheckedFiles.Contains(nodeFile))
						UserCheckedFiles.Add(nodeFile);

					// Restores one auto-check count so that a later SetFileChecked(false) for this
					// file still balances.
					if (UserUncheckedReferencedFiles.Contains(nodeFile))
					{
						UserUncheckedReferencedFiles.Remove(nodeFile);

						if (AutoCheckedFiles.TryGetValue(nodeFile, out int refs))
						{
							AutoCheckedFiles[nodeFile] = refs + 1;
						}
						else
						{
							AutoCheckedFiles.Add(nodeFile, 1);
						}
					}
				}
				else
				{
					// User-driven uncheck.
					UserCheckedFiles.Remove(nodeFile);
					// A user uncheck drops the whole auto-check count, not one step.
					if (AutoCheckedFiles.ContainsKey(nodeFile))
					{
						AutoCheckedFiles.Remove(nodeFile);
						if (!UserUncheckedReferencedFiles.Contains(nodeFile))
							UserUncheckedReferencedFiles.Add(nodeFile);
					}
				}
				RaiseFileCheckedChanged(nodeFile, e.Node.Checked, true);
			}
		}

		private void SetCheckedChildNodes(TreeListNode node, CheckState check)
		{
			for (int i = 0; i < node.Nodes.Count; i++)
			{
				TreeListNode tempChild = node.Nodes[i];
				tempChild.CheckState = check;
				// Called directly so each child gets the same loading, cascading and bookkeeping
				// as a user click.
				treeList1_AfterCheckNode(this, new NodeEventArgs(tempChild));
			}
		}

		/// <summary>
		/// Each ancestor is compared against the original check, not the state the level below
		/// ended with. For example, a Checked child with an Unchecked sibling makes the parent
		/// Indeterminate, and the grandparent also becomes Indeterminate unless all of its children
		/// equal Checked.
		/// </summary>
		private void SetCheckedParentNodes(TreeListNode node, CheckState check)
		{
			if (node.ParentNode != null)
			{
				// The parent takes the children's state when they all agree,
				// otherwise it becomes Indeterminate.
				bool hasConflict = false;
				for (int i = 0; i < node.ParentNode.Nodes.Count; i++)
				{
					CheckState siblingState = node.ParentNode.Nodes[i].CheckState;
					if (check != siblingState)
					{
						hasConflict = true;
						break;
					}
				}
				node.ParentNode.CheckState = hasConflict ? CheckState.Indeterminate : check;
				SetCheckedParentNodes(node.ParentNode, check);
			}
		}

		private void RaiseFileCheckedChanged(FileInfoEx file, bool isChecked, bool userChecked)
		{
			// The event reports the current count of user-unchecked referenced files, not just
			// this file's change.
			FileCheckedChanged?.Invoke(this, new FileCheckedEventArgs(file, isChecked, userChecked, this.UserUncheckedReferencedFiles.Count));
		}

		private void treeList1_CompareNodeValues(object sender, CompareNodeValuesEventArgs e)
		{
			e.Result = FileSorter.Compare(e.NodeValue1, e.NodeValue2);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Forms Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.treeList1 = new DevExpress.XtraTreeList.TreeList();
			this.displayNameColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.dataColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			this.SuspendLayout();
			// 
			// treeList1
			// 
			this.treeList1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
			this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.displayNameColumn,
            this.dataColumn});
			this.treeList1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeList1.KeyFieldName = "Id";
			this.treeList1.Location = new System.Drawing.Point(0, 0);
			this.treeList1.LookAndFeel.UseDefaultLookAndFeel = false;
			this.treeList1.LookAndFeel.UseWindowsXPTheme = true;
			this.treeList1.Name = "treeList1";
			this.treeList1.OptionsBehavior.AllowIndeterminateCheckState = true;
			this.treeList1.OptionsBehavior.Editable = false;
			this.treeList1.OptionsView.ShowCheckBoxes = true;
			this.treeList1.OptionsView.ShowColumns = false;
			this.treeList1.OptionsView.ShowIndicator = false;
			this.treeList1.OptionsMenu.ShowExpandCollapseItems = false;
			this.treeList1.Size = new System.Drawing.Size(446, 231);
			this.treeList1.TabIndex = 0;
			this.treeList1.BeforeCheckNode += new DevExpress.XtraTreeList.CheckNodeEventHandler(this.treeList1_BeforeCheckNode);
			this.treeList1.CompareNodeValues += new DevExpress.XtraTreeList.CompareNodeValuesEventHandler(this.treeList1_CompareNodeValues);
			this.treeList1.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(this.treeList1_BeforeExpand);
			this.treeList1.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.treeList1_AfterCheckNode);
			// 
			// displayNameColumn
			// 
			this.displayNameColumn.Caption = "Name";
			this.displayNameColumn.FieldName = "DisplayName";
			this.displayNameColumn.Name = "displayNameColumn";
			this.displayNameColumn.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
			this.displayNameColumn.Visible = true;
			this.displayNameColumn.VisibleIndex = 0;
			this.displayNameColumn.Width = 91;
			// 
			// dataColumn
			// 
			this.dataColumn.Caption = "treeListColumn1";
			this.dataColumn.FieldName = "Data";
			this.dataColumn.Name = "dataColumn";
			this.dataColumn.SortOrder = System.Windows.Forms.SortOrder.Ascending;
			// 
			// FileSelector
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.treeList1);
			this.Name = "FileSelector";
			this.Size = new System.Drawing.Size(446, 231);
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Tree walk that finds the first node holding the file, sets its check state and stops the
		/// iteration.
		/// </summary>
		private class FileCheckOperation : TreeListOperation
		{
			public FileCheckOperation(FileInfoEx file, bool newState)
			{
				this.fileToFind = file;
				this.state = newState;
			}

			public override void Execute(TreeListNode node)
			{
				// The field name must match dataColumn.FieldName.
				var dataFile = node.GetValue("Data") as FileInfoEx;
				if (dataFile == null)
					return;

				if (dataFile == this.fileToFind)
				{
					this.FoundNode = node;

					if (node.Checked != state)
					{
						node.Checked = state;
						this.ChangedState = true;
					}
				}
			}

			public override bool CanContinueIteration(TreeListNode node)
			{
				// once we found the node, no need to iterate the entire tree
				if (null != this.FoundNode)
					return false;

				return base.CanContinueIteration(node);
			}

			public TreeListNode FoundNode { get; private set; }
			public bool ChangedState { get; private set; }
			private readonly FileInfoEx fileToFind;
			private readonly bool state;
		}
	}

	public class FileCheckedEventArgs : EventArgs
	{
		internal FileCheckedEventArgs(FileInfoEx file,
			bool isChecked,
			bool userChecked, int userUnchecked)
		{
			this.FileInfo = file;
			this.IsChecked = isChecked;
			this.UserChecked = userChecked;
			this.UserUncheckedReferencedFiles = userUnchecked;
		}

		public FileInfoEx FileInfo { get; private set; }
		public bool IsChecked { get; private set; }
		public bool UserChecked { get; private set; }
		public int UserUncheckedReferencedFiles { get; private set; }
	}

	/// <summary>
	/// Node order: folders before files, files by extension then name. For example, z.iam sorts
	/// before a.ipt.
	/// </summary>
	static class FileSorter
	{
		public static int Compare(object x, object y)
		{
			// sort folders in top, then files
			FileInfoEx fileX = x as FileInfoEx;
			FileInfoEx fileY = y as FileInfoEx;

			if (x is DirectoryInfo && fileY != null)
				return -1;

			if (fileX != null && y is DirectoryInfo)
				return 1;

			FileSystemInfo objX, objY;
			if (fileX != null)
			{
				// sort by extension first and then by name
				int extComp = string.Compare(fileX.Extension, fileY.Extension, StringComparison.OrdinalIgnoreCase);
				if (extComp != 0)
					return extComp;

				objX = (FileInfo)fileX;
				objY = (FileInfo)fileY;
			}
			else
			{
				objX = x as FileSystemInfo;
				objY = y as FileSystemInfo;
			}

			// Logical compare so embedded numbers sort by value.
			return objX.Name.CompareToLogical(objY.Name);
		}
	}

	/// <summary>
	/// Equality by full path ignoring case, used for AutoCheckedFiles and the CheckedFiles set.
	/// </summary>
	internal class FileInfoExComparer : IEqualityComparer<FileInfoEx>
	{
		public bool Equals(FileInfoEx x, FileInfoEx y)
		{
			// we can compare the paths in a case insensitive way
			return x.FullName.Equals(y.FullName, StringComparison.OrdinalIgnoreCase);
		}

		public int GetHashCode(FileInfoEx obj)
		{
			// case-insensitive, consistent with Equals
			return obj.FullName.ToUpperInvariant().GetHashCode();
		}
	}
}
