// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the old and new focused node.
namespace DevExpress.XtraTreeList
{
    using System;
    using DevExpress.XtraTreeList.Nodes;

    public class FocusedNodeChangedEventArgs : EventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node)
        {
            OldNode = oldNode;
            Node = node;
        }

        public TreeListNode OldNode { get; }
        public TreeListNode Node { get; }
    }
}
