// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): a node the user starts to drag (a handler may refuse).
namespace DevExpress.XtraTreeList
{
    using DevExpress.XtraTreeList.Nodes;

    public class BeforeDragNodeEventArgs : NodeEventArgs
    {
        public BeforeDragNodeEventArgs(TreeListNode node)
            : base(node)
        {
        }

        public bool CanDrag { get; set; } = true;
    }
}
