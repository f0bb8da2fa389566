// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the child nodes of a node (or the top nodes of a tree list).
namespace DevExpress.XtraTreeList.Nodes
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly TreeNodeCollection m_nodes;

        private readonly System.Windows.Forms.TreeView m_tree;

        internal TreeListNodes(TreeNodeCollection nodes, TreeListNode parent, System.Windows.Forms.TreeView tree = null)
        {
            m_tree = tree;
            m_nodes = nodes;
            ParentNode = parent;
        }

        public TreeListNode ParentNode { get; }

        public int Count => Items.Count();

        public TreeListNode this[int index] => Items.ElementAt(index);

        public TreeListNode FirstNode => Items.FirstOrDefault();

        public TreeListNode LastNode => Items.LastOrDefault();

        public void Add(TreeListNode node) => m_nodes.Add(node);

        /// <summary>Adds a node with a value per column.</summary>
        public TreeListNode Add(object[] nodeData) => ((TreeList)(ParentNode?.TreeView ?? m_tree)).AppendNode(nodeData, ParentNode);

        public void Clear() => m_nodes.Clear();

        public void Remove(TreeListNode node) => m_nodes.Remove(node);

        public int IndexOf(TreeListNode node) => Items.ToList().IndexOf(node);

        public IEnumerator<TreeListNode> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal TreeNodeCollection Inner => m_nodes;

        // A node whose children are not loaded holds a placeholder, which is no TreeListNode.
        private IEnumerable<TreeListNode> Items => m_nodes.OfType<TreeListNode>();
    }
}
