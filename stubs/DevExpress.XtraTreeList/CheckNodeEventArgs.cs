// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): a check the user is about to make: the state it had and the one it gets (a handler may change it or refuse).
namespace DevExpress.XtraTreeList
{
    using System.Windows.Forms;
    using DevExpress.XtraTreeList.Nodes;

    public class CheckNodeEventArgs : NodeEventArgs
    {
        public CheckNodeEventArgs(TreeListNode node, CheckState prevState, CheckState state)
            : base(node)
        {
            PrevState = prevState;
            State = state;
        }

        public CheckState PrevState { get; }
        public CheckState State { get; set; }
        public bool CanCheck { get; set; } = true;
    }
}
