// Stand-in for the DevExpress WPF data grid: a grid's columns in display order.
namespace DevExpress.Xpf.Grid
{
    using System.Collections.ObjectModel;

    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
    }
}
