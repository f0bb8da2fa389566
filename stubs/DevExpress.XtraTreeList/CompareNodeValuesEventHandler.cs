// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the handler that orders two nodes by a column's values.
namespace DevExpress.XtraTreeList
{
    public delegate void CompareNodeValuesEventHandler(object sender, CompareNodeValuesEventArgs e);
}
