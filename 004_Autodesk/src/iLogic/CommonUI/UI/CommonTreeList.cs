using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.iLogic.CommonUI.UI
{
	/// <summary>
	/// The tree list of iLogic's dialogs: it can keep its expanded nodes and its focused node while a
	/// search moves through the tree, and bring them back afterwards.
	/// </summary>
	public class CommonTreeList : TreeList
	{
		private readonly HashSet<TreeNode> m_savedExpanded = new HashSet<TreeNode>();
		private TreeListNode m_savedFocused;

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
