// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the node that an event is about.
namespace DevExpress.XtraTreeList
{
    using System;
    using DevExpress.XtraTreeList.Nodes;

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; }
    }
}
