// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): a node that was added to the tree list.
namespace DevExpress.XtraTreeList
{
    using DevExpress.XtraTreeList.Nodes;

    public class NodeChangedEventArgs : NodeEventArgs
    {
        public NodeChangedEventArgs(TreeListNode node)
            : base(node)
        {
        }
    }
}
