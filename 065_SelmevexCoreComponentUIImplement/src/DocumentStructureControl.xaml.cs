/*
 * User control that, once loaded, clears its DataContext and sets it again so that bindings are
 * evaluated afresh. It also hands the TreeListView's item collection to a
 * DocumentStructureViewModel data context.
 */
using System.Windows.Controls;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for DocumentStructureControl.xaml
    /// </summary>
    public partial class DocumentStructureControl : UserControl
    {
        public DocumentStructureControl()
        {
            this.InitializeComponent();
            this.Loaded+=TreeListViewLoaded;
        }

        void TreeListViewLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Setting the context to null and back raises DataContextChanged on the control and on
            // children that inherit it, so the handler below runs against the loaded tree list
            // view.
            var dataContext = this.DataContext;
            this.DataContext = null;
            this.DataContext = dataContext;
        }

        void TreeListView_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // The sender must be the TreeListView, or the cast throws. Data contexts of any other
            // type are ignored.
            var treeListView = (Seekford.Controls.WPFTreeListView.TreeListView)sender;
            var viewModel = this.DataContext as DocumentStructureViewModel;
            if (viewModel != null)
            {
                viewModel.TreeNodes = treeListView.Items;
            }
        }
    }
}
