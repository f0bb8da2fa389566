// Stand-in for the tree list view library: a WPF list view whose items are the tree nodes of its model, depth first,
// the children of expanded nodes only, and only those that the filter shows; rebuilt when the model's children change.
namespace Seekford.Controls.WPFTreeListView
{
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    public class TreeListView : ListView
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register(
            "Model", typeof(ITreeModelRoot), typeof(TreeListView), new PropertyMetadata((d, e) => ((TreeListView)d).Refresh()));

        public static readonly DependencyProperty FilterProperty = DependencyProperty.Register(
            "Filter", typeof(ITreeListViewFilter), typeof(TreeListView), new PropertyMetadata((d, e) => ((TreeListView)d).Refresh()));

        private readonly HashSet<ITreeModel> m_expanded = new HashSet<ITreeModel>();
        private readonly HashSet<INotifyCollectionChanged> m_watched = new HashSet<INotifyCollectionChanged>();

        public ITreeModelRoot Model
        {
            get { return (ITreeModelRoot)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        public ITreeListViewFilter Filter
        {
            get { return (ITreeListViewFilter)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        internal void Refresh()
        {
            foreach (var node in Items.OfType<TreeNode>())
            {
                if (node.IsExpanded)
                    m_expanded.Add(node.TreeModel);
                else
                    m_expanded.Remove(node.TreeModel);
            }
            Items.Clear();
            if (Model != null)
                Add(Model, 0);
        }

        private void Add(ITreeModel parent, int level)
        {
            if (m_watched.Add(parent.Children))
                parent.Children.CollectionChanged += (sender, e) => Refresh();
            foreach (var child in parent.Children)
            {
                if (Filter != null && Filter.GetFilterState(child) != TreeListViewFilterState.Visible)
                    continue;
                bool expanded = m_expanded.Contains(child);
                Items.Add(new TreeNode(this, child, level, expanded));
                if (expanded)
                    Add(child, level + 1);
            }
        }
    }
}
