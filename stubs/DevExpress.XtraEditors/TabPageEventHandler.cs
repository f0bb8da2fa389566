// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the handler of a page event.
namespace DevExpress.XtraTab
{
    public delegate void TabPageEventHandler(object sender, TabPageEventArgs e);
}
