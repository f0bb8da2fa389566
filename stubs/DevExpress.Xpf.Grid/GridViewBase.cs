// Stand-in for the DevExpress WPF data grid: the view of a grid, which knows its grid.
namespace DevExpress.Xpf.Grid
{
    using System.Windows;

    public class GridViewBase : DependencyObject
    {
        public GridControl Grid { get; internal set; }
    }
}
