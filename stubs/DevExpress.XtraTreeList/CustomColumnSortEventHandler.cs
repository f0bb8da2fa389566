// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the handler that orders two nodes for a column sorted in code.
namespace DevExpress.XtraTreeList
{
    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);
}
