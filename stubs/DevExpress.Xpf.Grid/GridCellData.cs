// Stand-in for the DevExpress WPF data grid: what a cell template is bound to: the view, the column, the row and the value.
namespace DevExpress.Xpf.Grid
{
    using System.ComponentModel;

    public class GridCellData
    {
        public GridCellData(GridViewBase view, GridColumn column, object row)
        {
            View = view;
            Column = column;
            RowData = new RowData(row);
            Value = row == null || column.FieldName == null ? null : TypeDescriptor.GetProperties(row)[column.FieldName]?.GetValue(row);
        }

        public GridViewBase View { get; }
        public GridColumn Column { get; }
        public RowData RowData { get; }
        public object Value { get; }
    }
}
