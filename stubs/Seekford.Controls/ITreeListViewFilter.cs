// Stand-in for the tree list view library: decides whether the view shows a node.
namespace Seekford.Controls.WPFTreeListView
{
    public interface ITreeListViewFilter
    {
        TreeListViewFilterState GetFilterState(ITreeModel treeModel);
    }
}
