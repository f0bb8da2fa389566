// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): handles a click on the tree list's own menu.
namespace DevExpress.XtraTreeList
{
    public delegate void TreeListMenuItemClickEventHandler(object sender, TreeListMenuItemClickEventArgs e);
}
