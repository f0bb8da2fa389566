// Stand-in for DevExpress WinForms (DevExpress.Utils): how a column sorts: by value, or by the view's custom comparison.
namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode
    {
        Default,
        Value,
        DisplayText,
        Custom,
    }
}
