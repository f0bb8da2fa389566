// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): a node dropped in its new place.
namespace DevExpress.XtraTreeList
{
    using DevExpress.XtraTreeList.Nodes;

    public class AfterDropNodeEventArgs : NodeEventArgs
    {
        public AfterDropNodeEventArgs(TreeListNode node)
            : base(node)
        {
        }
    }
}
