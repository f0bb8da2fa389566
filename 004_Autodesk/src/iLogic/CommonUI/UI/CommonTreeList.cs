using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.iLogic.CommonUI.UI
{
	/// <summary>
	/// The tree list of iLogic's dialogs: it can keep its expanded nodes and its focused node while a
	/// search moves through the tree, and bring them back afterwards.
	/// </summary>
	public class CommonTreeList : TreeList, Autodesk.LorsaLio.ITreeControl
	{
		private readonly HashSet<TreeNode> m_savedExpanded = new HashSet<TreeNode>();
		private TreeListNode m_savedFocused;
		private CommonFindControl m_findControl;
		private bool m_itemHeightIsSetFromFont;

		/// <summary>
		/// Shown like the host's browser: a click selects, and the selection goes when the tree loses focus.
		/// </summary>
		public bool LikeBrowserTree { get; set; }

		/// <summary>
		/// The user may drag nodes to reorder them.
		/// </summary>
		public bool ReorderEnabled
		{
			get => OptionsDragAndDrop.DragNodesMode != DragNodesMode.None;
			set => OptionsDragAndDrop.DragNodesMode = value ? DragNodesMode.Single : DragNodesMode.None;
		}

		/// <summary>
		/// The rows are as tall as the font needs (else the tree's own height).
		/// </summary>
		public bool ItemHeightIsSetFromFont
		{
			get => m_itemHeightIsSetFromFont;
			set
			{
				m_itemHeightIsSetFromFont = value;
				UpdateFont();
			}
		}

		internal int LostFocusDisabled { get; set; }
		internal int ClearSelectionOnLostFocusDisabled { get; set; }

		/// <summary>
		/// Takes the common window font (when the host gives one) and the row height that goes with it.
		/// </summary>
		public void UpdateFont()
		{
			if (CommonFormProperties.CommonWindowFont != null)
			{
				Font = CommonFormProperties.CommonWindowFont;
			}
			if (m_itemHeightIsSetFromFont)
			{
				ItemHeight = Math.Max(ItemHeight, Font.Height + 4);
			}
		}

		/// <summary>
		/// Makes the tree column as wide as its widest shown node (or wider when it had room), so long names scroll.
		/// </summary>
		public void UpdateWidth(bool shrink)
		{
			if (Columns.Count == 0)
			{
				return;
			}
			int widest = 0;
			ForEachNode(((TreeView)this).Nodes, node =>
			{
				if (node.IsVisible)
				{
					widest = Math.Max(widest, node.Bounds.Right);
				}
			});
			TreeListColumn column = Columns[0];
			column.Width = shrink ? widest : Math.Max(column.Width, widest);
		}

		/// <summary>
		/// Drops the expanded and focused nodes kept for a search.
		/// </summary>
		public void ClearTreelistState()
		{
			m_savedExpanded.Clear();
			m_savedFocused = null;
		}

		/// <summary>
		/// Clears the selection that a click made (browser-like trees clear it when they lose focus).
		/// </summary>
		public void ClearAutomaticSelection()
		{
			ClearSelection();
		}

		/// <summary>
		/// Lets the user search the tree with a find panel above it (shown on demand).
		/// </summary>
		public void EnableFindPanel()
		{
			OptionsFind.AllowFindPanel = true;
		}

		public bool IsFindPanelVisible => m_findControl != null && m_findControl.Visible;

		public void ShowFindPanel()
		{
			if (!OptionsFind.AllowFindPanel || Parent == null)
			{
				return;
			}
			if (m_findControl == null)
			{
				m_findControl = new CommonFindControl(this, null);
				Parent.Controls.Add(m_findControl);
				// The tree fills what the panel docked above it leaves.
				BringToFront();
			}
			m_findControl.Visible = true;
			m_findControl.FindEdit.Focus();
		}

		public void CloseFindPanel()
		{
			if (IsFindPanelVisible)
			{
				m_findControl.Close();
			}
		}

		public void EnsureFindPanelHidden() => CloseFindPanel();

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			if (LikeBrowserTree && LostFocusDisabled == 0 && ClearSelectionOnLostFocusDisabled == 0)
			{
				ClearAutomaticSelection();
			}
		}

		public void SaveCurrentFocusedNodeState()
		{
			m_savedFocused = FocusedNode;
		}

		public void SaveExpandedTreeListState()
		{
			m_savedExpanded.Clear();
			ForEachNode(((TreeView)this).Nodes, node =>
			{
				if (node.IsExpanded)
				{
					m_savedExpanded.Add(node);
				}
			});
			SaveCurrentFocusedNodeState();
		}

		public void LoadTreeListState()
		{
			BeginUpdate();
			try
			{
				ForEachNode(((TreeView)this).Nodes, node =>
				{
					if (m_savedExpanded.Contains(node))
					{
						node.Expand();
					}
					else
					{
						node.Collapse(true);
					}
				});
			}
			finally
			{
				EndUpdate();
			}
			// A node removed since then is not brought back.
			if (m_savedFocused != null && m_savedFocused.TreeView == this)
			{
				FocusedNode = m_savedFocused;
			}
		}

		private static void ForEachNode(TreeNodeCollection nodes, System.Action<TreeNode> action)
		{
			foreach (TreeNode node in nodes)
			{
				action(node);
				ForEachNode(node.Nodes, action);
			}
		}
	}
}
