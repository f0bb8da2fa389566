// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): a dragged node about to be dropped on a node (null: at the top level); a handler may cancel.
namespace DevExpress.XtraTreeList
{
    using System;
    using DevExpress.XtraTreeList.Nodes;

    public class BeforeDropNodeEventArgs : EventArgs
    {
        public BeforeDropNodeEventArgs(TreeListNode sourceNode, TreeListNode destinationNode)
        {
            SourceNode = sourceNode;
            DestinationNode = destinationNode;
        }

        public TreeListNode SourceNode { get; }
        public TreeListNode DestinationNode { get; }
        public bool Cancel { get; set; }
    }
}
