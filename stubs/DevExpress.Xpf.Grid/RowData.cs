// Stand-in for the DevExpress WPF data grid: a row of the grid and the item it shows.
namespace DevExpress.Xpf.Grid
{
    public class RowData
    {
        public RowData(object row)
        {
            Row = row;
        }

        public object Row { get; }
    }
}
