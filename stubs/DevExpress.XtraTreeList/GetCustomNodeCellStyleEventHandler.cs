// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the handler that styles one cell.
namespace DevExpress.XtraTreeList
{
    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);
}
