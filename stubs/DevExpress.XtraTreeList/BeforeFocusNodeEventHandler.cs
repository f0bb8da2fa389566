// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): handles a node about to get the focus.
namespace DevExpress.XtraTreeList
{
    public delegate void BeforeFocusNodeEventHandler(object sender, BeforeFocusNodeEventArgs e);
}
