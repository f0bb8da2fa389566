/*
 * Extends the snippet tree with a set of favorites, stored in m_favoriteStatus keyed by
 * CodeSnippet.Index and saved as a list of indices in the application settings. Load reads that
 * list, or chooses defaults when none is saved. The tree has three views: ShowAll lists every
 * snippet, ShowEditFavorites adds check boxes that reflect favorites, and ShowOnlyFavorites lists
 * just the favorites. SaveFavorites reads the check boxes back into favorite status and rewrites
 * the settings list.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace iLogic
{
	/// <summary>
	/// A tree of snippets, i.e. code categories and code snippets, with favorite snippets.
	/// </summary>
	internal class CodeSnippetsTreeWithFavorites : CodeSnippetsTree
	{
		/// <summary>
		/// Set by any check event and recomputed by ReadFavoriteStatusFromTree; SaveFavorites does
		/// nothing while it is false.
		/// </summary>
		private bool m_favoritesChanged;
		/// <summary>
		/// Maps a snippet Index to its favorite flag. A missing key means not a favorite, and
		/// entries set to false are kept but never saved.
		/// </summary>
		private Dictionary<int, bool> m_favoriteStatus = new Dictionary<int, bool>();

		public CodeSnippetsTreeWithFavorites(ISnippetsStore store, TreeList treeListA, DevExpress.Utils.ToolTipController toolTipController, bool addFolderIcons = true)
		    : base(store, treeListA, toolTipController, addFolderIcons)
		{
			// When Vault is available, its system snippet file becomes the secondary store that
			// the base Load merges in.
			if (iLogicVaultGlue.VaultIsAvailable())
			{
				SecondaryStore = new SnippetsFileStore(CodeSnippetUtils.DefaultSystemVaultSnippetFilename);
			}
		}

		public override void Load()
		{
			base.Load();

			// Status is rebuilt on every load, so flags from an earlier load are not carried over.
			m_favoriteStatus.Clear();
			if (Properties.Settings.Default.SnippetsFavoriteList is null)
			{
				// No list saved yet: load the default.
				ChooseDefaultFavorites();
				return;
			}

			LoadFavorites(Properties.Settings.Default.SnippetsFavoriteList);
		}

		private void ChooseDefaultFavorites()
		{
			foreach (CodeSnippet snippet in m_snippets.Snippets)
			{
                // Walks the snippets in loaded order and marks each as a favorite until the first
                // whose Index exceeds 1005. Later snippets are not examined, even if their Index
                // is lower.
                if (snippet.Index > 1005)
                {
                    break;
                }

				m_favoriteStatus[snippet.Index] = true;
			}
		}

		private void LoadFavorites(ArrayList favoriteList)
		{
			foreach (object favorite in favoriteList)
			{
				// Only boxed int entries count; any other objects in the list are skipped.
				if (favorite is int)
				{
					int snippetIndex = System.Convert.ToInt32(favorite);
					m_favoriteStatus[snippetIndex] = true;
				}
			}
		}

		public void SaveFavorites()
		{
			if (!m_favoritesChanged)
			{
				return;
			}

			// Checks may have been toggled back, so the tree is compared with the stored status.
			// If nothing differs in the end, the settings list is left untouched.
			ReadFavoriteStatusFromTree();
			if (!m_favoritesChanged)
			{
				return;
			}

			if (Properties.Settings.Default.SnippetsFavoriteList is null)
			{
				Properties.Settings.Default.SnippetsFavoriteList = new ArrayList();
			}

			ArrayList favoriteList = Properties.Settings.Default.SnippetsFavoriteList;
			// The settings list is cleared and refilled with only the indices whose flag is true,
			// in dictionary enumeration order.
			favoriteList.Clear();
			foreach (int snippetIndex in m_favoriteStatus.Keys)
			{
				if (m_favoriteStatus[snippetIndex])
				{
					favoriteList.Add(snippetIndex);
				}
			}
		}

		private void ReadFavoriteStatusFromTree()
		{
			// Only snippet nodes whose check differs from the current status are updated, so
			// anyChanges reflects the net difference.
			bool anyChanges = false;

			foreach (TreeListNode categoryNode in m_treeList.Nodes)
			{
				foreach (TreeListNode snippetNode in categoryNode.Nodes)
				{
					bool isFavorite = snippetNode.Checked;
					CodeSnippet snippet = snippetNode.Tag as CodeSnippet;
					if (snippet != null && IsFavorite(snippet) != isFavorite)
					{
						m_favoriteStatus[snippet.Index] = isFavorite;
						anyChanges = true;
					}
				}
			}

			m_favoritesChanged = anyChanges;
		}

		public void ShowAll()
		{
			// The handler is detached first so that rebuilding the tree is not counted as favorite
			// edits.
			m_treeList.AfterCheckNode -= TreeList_AfterCheck;
			m_treeList.OptionsView.ShowCheckBoxes = false;
			RefreshTree();
		}

		internal bool SupportsIndeterminateChecks
		{
			get { return Utility.TreeListUtils.SupportsIndeterminateChecks(m_treeList); }
		}

		public void ShowEditFavorites()
		{
			// The check handler is attached only after all check states are set, so setting them
			// does not mark favorites as changed.
			m_treeList.OptionsView.ShowCheckBoxes = true;

			RefreshTree();

			m_treeList.BeginUpdate();

			try
			{
				foreach (TreeListNode categoryNode in m_treeList.Nodes)
				{
					// A category's state comes from its children. With 3 snippets of which 2 are
					// favorites, a tree that supports indeterminate checks shows Indeterminate and
					// any other tree shows unchecked. An empty category counts as all favorite.
					bool allFavorite = true;
					bool anyFavorite = false;
					foreach (TreeListNode snippetNode in categoryNode.Nodes)
					{
						CodeSnippet snippet = (CodeSnippet)snippetNode.Tag;
						var favorite = IsFavorite(snippet);
						if (SupportsIndeterminateChecks)
						{
							m_treeList.SetNodeCheckState(snippetNode, favorite ? CheckState.Checked : CheckState.Unchecked);
						}
						else
						{
							snippetNode.Checked = favorite;
						}
						if (favorite)
						{
							anyFavorite = true;
						}
						else
						{
							allFavorite = false;
						}
					}

					if (!SupportsIndeterminateChecks)
					{
						categoryNode.Checked = allFavorite;
					}
					else if (allFavorite)
					{
						categoryNode.CheckState = CheckState.Checked;
					}
					else if (!anyFavorite)
					{
						categoryNode.CheckState = CheckState.Unchecked;
					}
					else
					{
						categoryNode.CheckState = CheckState.Indeterminate;
					}
				}
			}
			finally
			{
				m_treeList.EndUpdate();
			}

			m_treeList.AfterCheckNode += TreeList_AfterCheck;
		}

		public void ShowOnlyFavorites()
		{
			m_treeList.AfterCheckNode -= TreeList_AfterCheck;
			m_treeList.OptionsView.ShowCheckBoxes = false;
			SaveExpandedCategories();

			m_treeList.Nodes.Clear();
			// With nothing loaded, the tree stays empty and the saved expanded state is not
			// reapplied.
			if (m_snippets is null)
			{
				return;
			}

			try
			{
				m_treeList.BeginUpdate();
				// Category nodes are created only as favorites are added, so categories without
				// favorites do not appear.
				foreach (CodeSnippet snippet in m_snippets.Snippets)
				{
					if (IsFavorite(snippet))
					{
						TreeAddSnippet(m_treeList, snippet, false, CloseFolderImageIndex, SnippetImageIndex);
					}
				}
			}
			finally
			{
				m_treeList.EndUpdate();
			}

			RestoreExpandedCategories();
		}

		void TreeList_AfterCheck(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
		{
			TreeListNode changedNode = e.Node;
			if (changedNode is null)
			{
				return;
			}

			m_favoritesChanged = true;

			// When indeterminate checks are not supported, checking or clearing a category node
			// (one with no Tag) copies its state to each snippet under it.
			if (!SupportsIndeterminateChecks && changedNode.Tag is null)
			{
				foreach (TreeListNode node in changedNode.Nodes)
				{
					node.Checked = changedNode.Checked;
				}

				return;
			}
		}

		private bool IsFavorite(CodeSnippet snippet)
		{
			bool favorite;
			// Indices not in the dictionary read as not favorite.
			return m_favoriteStatus.TryGetValue(snippet.Index, out favorite) && favorite;
		}
	}
}
