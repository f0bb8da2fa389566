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

        internal TreeListNodes(TreeNodeCollection nodes, TreeListNode parent)
        {
            m_nodes = nodes;
            ParentNode = parent;
        }

        public TreeListNode ParentNode { get; }

        public int Count => Items.Count();

        public TreeListNode this[int index] => Items.ElementAt(index);

        public TreeListNode FirstNode => Items.FirstOrDefault();

        public TreeListNode LastNode => Items.LastOrDefault();

        public void Add(TreeListNode node) => m_nodes.Add(node);

        public void Clear() => m_nodes.Clear();

        public int IndexOf(TreeListNode node) => Items.ToList().IndexOf(node);

        public IEnumerator<TreeListNode> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal TreeNodeCollection Inner => m_nodes;

        // A node whose children are not loaded holds a placeholder, which is no TreeListNode.
        private IEnumerable<TreeListNode> Items => m_nodes.OfType<TreeListNode>();
    }
}
