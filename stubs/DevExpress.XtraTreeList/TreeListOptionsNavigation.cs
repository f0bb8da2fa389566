// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): how the focus moves in a tree list (Tab stays in it when allowed).
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsNavigation
    {
        public bool MoveOnEdit { get; set; } = true;
        public bool AutoFocusNewNode { get; set; }
        public bool AutoMoveRowFocus { get; set; }
        public bool UseTabKey { get; set; }
    }
}
