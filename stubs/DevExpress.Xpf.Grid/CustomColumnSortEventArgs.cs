// Stand-in for the DevExpress WPF data grid: a column's sort as the user asks for it; Handled keeps the rows as they are.
namespace DevExpress.Xpf.Grid
{
    using System;

    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(GridColumn column)
        {
            Column = column;
        }

        public GridColumn Column { get; }
        public bool Handled { get; set; }
    }
}
