// Stand-in for the DevExpress WPF data grid: the handler of a column's sort.
namespace DevExpress.Xpf.Grid
{
    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);
}
