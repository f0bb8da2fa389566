// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): draws a cell.
namespace DevExpress.XtraTreeList
{
    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);
}
