// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the handler of a node about to expand.
namespace DevExpress.XtraTreeList
{
    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);
}
