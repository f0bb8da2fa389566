// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): which of the tree list's menus it is.
namespace DevExpress.XtraTreeList.Menu
{
    public enum TreeListMenuType
    {
        User,
        Column,
        Footer,
        Node,
    }
}
