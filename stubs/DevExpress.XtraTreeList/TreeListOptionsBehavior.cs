// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): how a tree list behaves: editing and the third check state.
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool AllowIndeterminateCheckState { get; set; }
    }
}
