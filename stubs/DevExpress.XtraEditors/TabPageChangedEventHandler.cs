// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the handler of a change of the selected page.
namespace DevExpress.XtraTab
{
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);
}
