// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): a node about to get the focus (by the user or in code); a handler may refuse.
namespace DevExpress.XtraTreeList
{
    using DevExpress.XtraTreeList.Nodes;

    public class BeforeFocusNodeEventArgs : NodeEventArgs
    {
        public BeforeFocusNodeEventArgs(TreeListNode oldNode, TreeListNode node)
            : base(node)
        {
            OldNode = oldNode;
        }

        public TreeListNode OldNode { get; }
        public bool CanFocus { get; set; } = true;
    }
}
