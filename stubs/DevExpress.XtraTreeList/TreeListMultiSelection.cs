// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the selected nodes of a tree list (several when its options allow).
namespace DevExpress.XtraTreeList
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using DevExpress.XtraTreeList.Nodes;

    public class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> m_nodes = new List<TreeListNode>();

        internal event EventHandler Changed;

        public int Count => m_nodes.Count;

        public TreeListNode this[int index] => m_nodes[index];

        public bool Contains(TreeListNode node) => m_nodes.Contains(node);

        public void Add(TreeListNode node)
        {
            if (node != null && !m_nodes.Contains(node))
            {
                m_nodes.Add(node);
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Remove(TreeListNode node)
        {
            if (m_nodes.Remove(node))
            {
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SelectNode(TreeListNode node) => Add(node);

        /// <summary>The node becomes the only selected one.</summary>
        public void Set(TreeListNode node)
        {
            m_nodes.Clear();
            m_nodes.Add(node);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void UnselectAll() => Clear();

        public void Clear()
        {
            if (m_nodes.Count > 0)
            {
                m_nodes.Clear();
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        public IEnumerator<TreeListNode> GetEnumerator() => m_nodes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
