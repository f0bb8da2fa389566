// Stand-in for the DevExpress WPF data grid: the table view: the first row shown (rows scroll one item at a time) and
// columns sized to their cells.
namespace DevExpress.Xpf.Grid
{
    using System.Windows.Controls;
    using System.Windows.Media;

    public class TableView : GridViewBase
    {
        public int TopRowIndex
        {
            get { return (int)(FindScrollViewer(Grid?.InnerGrid)?.VerticalOffset ?? 0); }
            set { FindScrollViewer(Grid?.InnerGrid)?.ScrollToVerticalOffset(value); }
        }

        public void BestFitColumns()
        {
            if (Grid == null)
                return;
            foreach (var column in Grid.InnerGrid.Columns)
                column.Width = DataGridLength.SizeToCells;
        }

        private static ScrollViewer FindScrollViewer(System.Windows.DependencyObject element)
        {
            if (element == null)
                return null;
            if (element is ScrollViewer viewer)
                return viewer;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var found = FindScrollViewer(VisualTreeHelper.GetChild(element, i));
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
