// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the handler of a check the user is about to make.
namespace DevExpress.XtraTreeList
{
    public delegate void CheckNodeEventHandler(object sender, CheckNodeEventArgs e);
}
