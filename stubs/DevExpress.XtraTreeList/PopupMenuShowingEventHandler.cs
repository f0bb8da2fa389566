// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): handles the tree list's menu about to be shown.
namespace DevExpress.XtraTreeList
{
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
}
