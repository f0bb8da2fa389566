// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the handler of an edited cell.
namespace DevExpress.XtraTreeList
{
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
}
