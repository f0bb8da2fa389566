/*
 * Shows a snippet collection in a DevExpress TreeList as a two-level tree. Level-0 category nodes
 * have a null Tag and show the category name; level-1 snippet nodes carry their CodeSnippet in
 * Tag. Load reads snippets from the primary store, appends any from a secondary store and then
 * applies an optional filter. RefreshTree rebuilds the nodes from that set and keeps expanded
 * categories by name. AddSnippet and AddSnippetIfNew set Changed, and Save writes the tree's
 * snippets back to the store in tree order. An optional tooltip controller shows each snippet's
 * tooltip and code, cut to ten lines.
 */
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

using System.Collections.Generic;

namespace iLogic
{
	/// <summary>
	/// A tree of snippets, i.e. code categories and code snippets.
	/// </summary>
	internal class CodeSnippetsTree
	{
		/// <summary>
		/// Holds the snippet set that was last loaded or saved. RefreshTree rebuilds the nodes from
		/// it, so it does not include snippets added as nodes until Save replaces it with the
		/// tree's contents.
		/// </summary>
		protected CodeSnippets m_snippets;
		protected TreeList m_treeList;

		private DevExpress.Utils.ToolTipController m_toolTipController;
		private ISnippetsStore m_store;
		private DevExpress.Utils.ImageCollection m_treeImageList = new DevExpress.Utils.ImageCollection();
		private bool m_changed;

		/// <summary>
		/// Holds the display texts of category nodes that were expanded when last captured. On
		/// restore they are compared with exact, case-sensitive equality.
		/// </summary>
		protected List<string> m_expandedCategories = new List<string>();

		/// <summary>
		/// Tooltip code is cut once its line count reaches this value.
		/// </summary>
		private readonly int m_maxToolTipLineCount = 10;

        private bool m_addFolderIcons;
        /// <summary>
        /// These are state-image indices into m_treeImageList, set by InitialLoad when folder icons
        /// are on. The folder indices stay -1 until then, and SnippetImageIndex keeps its default
        /// of 0.
        /// </summary>
        public int OpenFolderImageIndex;
        public int CloseFolderImageIndex;
        public int SnippetImageIndex;

		// The constructor.
		public CodeSnippetsTree(ISnippetsStore store, TreeList treeListA, DevExpress.Utils.ToolTipController toolTipController, bool addFolderIcons = true)
		{
            m_addFolderIcons = addFolderIcons;
			m_store = store;
			m_treeList = treeListA;
			m_toolTipController = toolTipController;

			// The tooltip handler and the scroll hook that hides tooltips are wired only when a
			// controller is given.
			if (m_toolTipController is not null)
			{
				m_treeList.ToolTipController = m_toolTipController;
				m_toolTipController.GetActiveObjectInfo += this.ToolTipController_OnGetActiveObjectInfo;
				m_treeList.TopVisibleNodeIndexChanged += treeView_OnTopVisibleNodeIndexChanged;
			}

			// Open and closed folder icons swap on expand and collapse only in trees built with
			// folder icons.
			if (m_addFolderIcons)
			{
				m_treeList.AfterExpand += snippetTree_AfterExpand;
				m_treeList.AfterCollapse += snippetTree_AfterCollapse;
			}

			this.OpenFolderImageIndex = this.CloseFolderImageIndex = -1;
		}

		// Properties.
		internal TreeList TreeList
		{
			get
			{
				return m_treeList;
			}
		}

		public bool Changed
		{
			get
			{
				return m_changed;
			}
			set
			{
				m_changed = value;
			}
		}

		public List<string> ExpandedCategories
		{
			get { return m_expandedCategories; }
			set { m_expandedCategories = value; }
		}

		internal string StorageName
		{
			get { return m_store.StorageName; }
			set { m_store.StorageName = value; }
		}

		/// <summary>
		/// Applied at the end of Load, after any secondary snippets were merged in. It is called
		/// with m_snippets even when the primary store returned null.
		/// </summary>
		internal System.Action<CodeSnippets> SnippetsFilter { get; set; }
		/// <summary>
		/// An extra source whose snippets Load appends after the primary set.
		/// </summary>
		internal ISnippetsStore SecondaryStore { get; set; }

		// Methods.
		public virtual void InitialLoad(bool doRefresh)
		{
			if (m_addFolderIcons)
			{
				// The image list is emptied first so that repeated calls do not append duplicate
				// images. Each index is whatever AddTreeImage returns for its image.
				m_treeImageList.Images.Clear();
				Autodesk.iLogic.CommonUI.Utility.SizeFromFont.SetImageListHeightFromFont(m_treeImageList, m_treeList.Font);
				System.Resources.ResourceManager resources = GetImageResourceManager();

				// NOTE: These index numbers are assumed and used throughout.
				OpenFolderImageIndex = TreeUtil.AddTreeImage(resources.GetObject("folder_open_node") as System.Drawing.Bitmap, m_treeImageList);
				CloseFolderImageIndex = TreeUtil.AddTreeImage(resources.GetObject("folder_closed_node") as System.Drawing.Bitmap, m_treeImageList);
				SnippetImageIndex = TreeUtil.AddTreeImage(resources.GetObject("snippet") as System.Drawing.Bitmap, m_treeImageList);
				m_treeList.StateImageList = m_treeImageList;
			}

            Load();

			// With nothing loaded, the tree is left as it was even if a refresh was requested.
			if (m_snippets is null)
			{
				return;
			}

			if (doRefresh)
			{
			    RefreshTree();
			}
		}

		/// <summary>
		/// Switches the store to another storage name and reloads. If Load throws, the previous
		/// name is put back before the exception propagates, and the tree is rebuilt only after a
		/// successful load.
		/// </summary>
		public void LoadNewSource(string newName)
		{
			string originalName = this.StorageName;
			this.StorageName = newName;
			try
			{
				Load();
			}
			catch
			{
				this.StorageName = originalName;
				throw;
			}

			RefreshTree();
		}

		public void RefreshTree()
		{
			// Expanded state is captured before the nodes are cleared, because clearing discards
			// it. It is reapplied by category name after the rebuild.
			SaveExpandedCategories();

			m_treeList.Nodes.Clear();
			TreeAddSnippets(m_treeList, m_snippets);

			RestoreExpandedCategories();
		}

		// Tree handling.
		public void TreeAddSnippets(TreeList tvw, CodeSnippets snippets)
		{
			if (snippets == null)
			{
				return;
			}

			// BeginUpdate/EndUpdate batch the additions into one redraw, and the finally block
			// runs EndUpdate even if an addition throws.
			tvw.BeginUpdate();
			try
			{
				foreach (CodeSnippet codeSnippet in snippets.Snippets)
				{
					TreeAddSnippet(tvw, codeSnippet, false, CloseFolderImageIndex, SnippetImageIndex);
				}
			}
			finally
			{
				tvw.EndUpdate();
			}
		}

		public void AddSnippet(CodeSnippet snippet, bool doExpand)
		{
			TreeAddSnippet(m_treeList, snippet, doExpand, CloseFolderImageIndex, SnippetImageIndex);
			m_changed = true;
		}

		public void AddSnippetIfNew(CodeSnippet snippet, bool doExpand)
		{
			if (SnippetIsInTree(m_treeList, snippet))
			{
				return;
			}

			TreeAddSnippet(m_treeList, snippet, doExpand, CloseFolderImageIndex, SnippetImageIndex);
			m_changed = true;
		}

		/// <summary>
		/// Searches only top-level category nodes and compares their text ignoring case, so
		/// "Parameters" and "parameters" find the same node. excludeNode lets a caller skip one
		/// node, such as the node being renamed.
		/// </summary>
		public static TreeListNode FindCategoryNode(TreeList tvw, string category, TreeListNode excludeNode = null)
		{
			foreach (TreeListNode node in tvw.Nodes)
			{
				if (node != excludeNode && string.Equals(node.GetDisplayText(0), category, System.StringComparison.OrdinalIgnoreCase))
				{
					return node;
				}
			}

			return null;
		}

		public static void TreeAddSnippet(TreeList tvw, CodeSnippet snippet, bool doExpand, int closeFolderImageIndex, int snippetImageIndex)
		{
			// If a category matching regardless of case already exists, the snippet joins it and
			// EnsureCategory is given that node's spelling. Otherwise a new closed-folder category
			// node is appended at the end.
			TreeListNode categoryNode = FindCategoryNode(tvw, snippet.Category);
			if (categoryNode is null)
			{
				categoryNode = tvw.AppendNode(new object[] { snippet.Category }, null);
				categoryNode.StateImageIndex = closeFolderImageIndex;
			}
			else
			{
				snippet.EnsureCategory(categoryNode.GetDisplayText(0));
			}

			TreeListNode nmodeNode = tvw.AppendNode(new object[] { snippet.Name }, categoryNode);
			// Other methods use this Tag both to tell snippet nodes from category nodes and to get
			// the CodeSnippet back.
			nmodeNode.Tag = snippet;
			nmodeNode.StateImageIndex = snippetImageIndex;

			if (doExpand)
			{
				categoryNode.Expand();
			}
		}

		/// <summary>
		/// A snippet counts as present when its category node holds one with the same name and the
		/// same code, both compared ignoring case.
		/// </summary>
		public static bool SnippetIsInTree(TreeList tvw, CodeSnippet snippet)
		{
			TreeListNode categoryNode = FindCategoryNode(tvw, snippet.Category);
			if (categoryNode is null)
			{
				return false;
			}

			foreach (TreeListNode otherSnippetNode in categoryNode.Nodes)
			{
				CodeSnippet codeSnippet = (CodeSnippet)otherSnippetNode.Tag;
				if (string.Equals(codeSnippet.Name, snippet.Name, System.StringComparison.OrdinalIgnoreCase) &&
				    string.Equals(codeSnippet.Code, snippet.Code, System.StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Unlike SnippetIsInTree, only the name is checked, and the check is case-sensitive; the
		/// category lookup still ignores case. nodeToExclude keeps an edited snippet from clashing
		/// with itself.
		/// </summary>
		public bool SnippetNameIsInTree(CodeSnippet snippet, TreeListNode nodeToExclude = null)
		{
			TreeListNode categoryNode = FindCategoryNode(m_treeList, snippet.Category);
			if (categoryNode is null)
			{
				return false;
			}

			foreach (TreeListNode otherSnippetNode in categoryNode.Nodes)
			{
				if (otherSnippetNode != nodeToExclude && string.Equals(((CodeSnippet)otherSnippetNode.Tag).Name, snippet.Name, System.StringComparison.Ordinal))
				{
					return true;
				}
			}

			return false;
		}

		public bool CategoryNameIsInTree(string categoryName, TreeListNode excludeNode = null)
		{
			return FindCategoryNode(m_treeList, categoryName, excludeNode) != null;
		}

		public System.Collections.Generic.IEnumerable<string> CategoryNames()
		{
			foreach (TreeListNode node in m_treeList.Nodes)
			{
				yield return node.GetDisplayText(0);
			}
		}

		/// <summary>
		/// Expands the first top-level node whose text equals the category exactly. Null or empty
		/// input does nothing, and a name differing only in case expands nothing.
		/// </summary>
		public void SnippetExpandCategory(string category)
		{
			if (string.IsNullOrEmpty(category))
			{
				return;
			}

			foreach (TreeListNode node in m_treeList.Nodes)
			{
				if (node.GetDisplayText(0) == category)
				{
					node.Expand();
					break;
				}
			}
		}

		public virtual void Load()
		{
		    m_snippets = m_store.Load();

            // The secondary store is read only when the primary returned a set, and its snippets
            // are appended after the primary's.
            if (SecondaryStore is not null && m_snippets is not null)
            {
                CodeSnippets snippetsFromSecondary = SecondaryStore.Load();
                m_snippets.Add(snippetsFromSecondary);
            }

            if (SnippetsFilter is not null)
            {
                SnippetsFilter(m_snippets);
            }
		}

		public void Save()
		{
			// The saved set is rebuilt from the nodes, so tree order and snippets that exist only
			// as nodes decide what is stored. Every second-level node must carry a CodeSnippet
			// Tag.
			CodeSnippets snippets = new();
			foreach (TreeListNode node in m_treeList.Nodes)
			{
				foreach (TreeListNode snippetNode in node.Nodes)
				{
					snippets.Snippets.Add((CodeSnippet)snippetNode.Tag);
				}
			}

			// m_snippets is replaced by the saved set so that later refreshes show what was
			// stored.
			m_snippets = snippets;
			m_store.Save(m_snippets);
			m_changed = false;
		}

		public void ReplaceCategoryNames(string oldName, string newName)
		{
			// Renames categories within the loaded set only. Category node text in the tree stays
			// unchanged until RefreshTree rebuilds the nodes.
			m_snippets.ReplaceCategoryNames(oldName, newName);
		}

		public void MergeFile(string fileName)
		{
			// Reads another snippet file and adds each snippet whose name and code are not already
			// in the tree, so merging the same file twice adds nothing the second time. A null or
			// empty result leaves both the tree and Changed untouched.
			SnippetsFileStore otherFile = new(fileName);
			CodeSnippets newSnippets = otherFile.Load();
			if (newSnippets == null || newSnippets.Snippets.Count == 0)
			{
				return;
			}

			m_treeList.BeginUpdate();
			try
			{
				foreach (CodeSnippet snippet in newSnippets.Snippets)
				{
					AddSnippetIfNew(snippet, false);
				}
			}
			finally
			{
				m_treeList.EndUpdate();
			}
		}

		public void SaveExpandedCategories()
		{
			// Only top-level nodes are inspected, and their names are stored as displayed.
			m_expandedCategories.Clear();
			foreach (TreeListNode categoryNode in m_treeList.Nodes)
			{
				if (categoryNode.Expanded)
				{
					m_expandedCategories.Add(categoryNode.GetDisplayText(0));
				}
			}
		}

		public void RestoreExpandedCategories()
		{
			foreach (string expandedCategoryName in m_expandedCategories)
			{
				foreach (TreeListNode categoryNode in m_treeList.Nodes)
				{
					if (categoryNode.GetDisplayText(0) == expandedCategoryName)
					{
						categoryNode.Expand();
					}
				}
			}
		}

		/// <summary>
		/// Returns the Category property of a snippet chosen as follows. If the first selected node
		/// is a category with children, its first child is used. Otherwise the first child of the
		/// first expanded, non-empty category in tree order is used. If neither exists, the result
		/// is an empty string.
		/// </summary>
		public string FindActiveCategory()
		{
			TreeListNode activeNode = null;

			// Take the node from the current selection...
			if (m_treeList.Selection.Count > 0)
			{
				activeNode = m_treeList.Selection[0];
			}

			// Existing category?
			if (activeNode != null)
			{
				// A node without a Tag is a category; a selected snippet node is dropped here and
				// the fallback below is used.
				if (activeNode.Tag == null && activeNode.Nodes.Count > 0)
				{
					activeNode = activeNode.Nodes[0];
				}
				else
				{
					activeNode = null;
				}
			}

			// ...or take the first node in the first open category.
			foreach (TreeListNode node in m_treeList.Nodes)
			{
				if (activeNode == null && node.Expanded && node.Nodes.Count != 0)
				{
					activeNode = node.Nodes[0];
				}
			}

			if (activeNode != null)
			{
				return ((CodeSnippet)activeNode.Tag).Category;
			}

			return string.Empty;
		}

		// Event handling.
		private void snippetTree_AfterExpand(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
		{
			// The level-0 check limits the icon swap to category nodes.
			if (e.Node is not null && e.Node.Level == 0)
			{
				e.Node.StateImageIndex = OpenFolderImageIndex;
			}
		}

		private void snippetTree_AfterCollapse(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
		{
			if (e.Node is not null && e.Node.Level == 0)
			{
				e.Node.StateImageIndex = CloseFolderImageIndex;
			}
		}

		private System.Resources.ResourceManager GetImageResourceManager()
		{
			if (Autodesk.iLogic.CommonUI.UI.ThemeState.IsDarkTheme)
			{
				return Resources.DarkImages.ResourceManager;
			}

			return Resources.LightImages.ResourceManager;
		}

		// Tooltips.
		private DevExpress.Utils.SuperToolTip GetToolTip(TreeListNode node, CodeSnippet snippet)
		{
			// Builds a title from the snippet's tooltip text. When that text differs from the
			// code, a separator and the code follow, cut to m_maxToolTipLineCount lines, with an
			// italic note added when the code was cut.
			SuperToolTip tip = new();

			// Make the screen width larger than usual, because otherwise word wrapping does not work.
			int tipWidth = tip.MaxWidth;
			// Widens the tooltip by half, so a MaxWidth of 300 becomes 450; integer division
			// rounds down.
			tip.MaxWidth = tipWidth * 3 / 2;

			tip.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			// HotkeyPrefix None makes '&' characters in code show literally instead of being
			// treated as mnemonic markers.
			tip.Appearance.TextOptions.HotkeyPrefix = DevExpress.Utils.HKeyPrefix.None;

			var header = new ToolTipTitleItem();
			header.Text = snippet.ToolTip;
			tip.Items.Add(header);

			if (snippet.ToolTip != snippet.Code)
			{
				tip.Items.AddSeparator();

				// Render the snippet code itself.
				string displayCode = snippet.Code;
				bool tooManyLines = SnippetCodeIsTooLong(displayCode);
				if (tooManyLines)
				{
					displayCode = ShortenedSnippetCode(displayCode);
				}

				tip.Items.Add(displayCode);

				if (tooManyLines)
				{
					var item = new ToolTipItem();
					item.Font = new System.Drawing.Font(item.Font, System.Drawing.FontStyle.Italic);
					item.Text = My.Resources.StringsA1.MoreRuleCode;
					tip.Items.Add(item);
				}
			}

			return tip;
		}

		private void ToolTipController_OnGetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			if (e.SelectedControl != m_treeList)
			{
				return;
			}

			// Only hits on a cell lead to a tooltip decision; for any other hit, e.Info is left
			// unchanged.
			TreeListHitInfo hitInfo = m_treeList.CalcHitInfo(e.ControlMousePosition);
            if (hitInfo.HitInfoType == HitInfoType.Cell)
            {
                if (hitInfo.Node.Tag is CodeSnippet snippet)
                {
                    SuperToolTip tip = GetToolTip(hitInfo.Node, snippet);
                    object obj = new TreeListCellToolTipInfo(hitInfo.Node, hitInfo.Column, null);
                    e.Info = new ToolTipControlInfo()
                    {
                        Object = obj,
                        ToolTipType = ToolTipType.SuperTip,
                        SuperTip = tip
                    };
                }
                else
                {
                    // Cells of category nodes get no tooltip.
                    e.Info = null;
                }
            }
		}

		// When scrolling the list, DevEpxress does not dismiss the tooltip automatically, so we do it manually.
		private void treeView_OnTopVisibleNodeIndexChanged(object sender, System.EventArgs e)
		{
			m_toolTipController.HideHint();
		}

		private bool SnippetCodeIsTooLong(string snippetCode)
		{
			// The threshold is inclusive: code counted at 10 or more lines is treated as too long.
			return StringUtil.CountLines(snippetCode) >= m_maxToolTipLineCount;
		}

		private string ShortenedSnippetCode(string snippetCode)
		{
			// At this point we know there are too many lines.
			char[] newline = new char[] { '\n' };
			string[] lines = snippetCode.Split(newline);
			string shortenedCode = string.Empty;
			int lineCount = 0;
			foreach (string line in lines)
			{
				shortenedCode += line;
				shortenedCode += System.Environment.NewLine;
				++lineCount;
				if (lineCount >= m_maxToolTipLineCount)
				{
					break;
				}
			}

			return shortenedCode;
		}
	}
}
