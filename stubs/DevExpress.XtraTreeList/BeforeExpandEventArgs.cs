// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): a node about to expand (its children may be loaded now).
namespace DevExpress.XtraTreeList
{
    using DevExpress.XtraTreeList.Nodes;

    public class BeforeExpandEventArgs : NodeEventArgs
    {
        public BeforeExpandEventArgs(TreeListNode node)
            : base(node)
        {
        }

        public bool CanExpand { get; set; } = true;
    }
}
