// Stand-in for the tree list view library: what a filter says of a node; a node that is not Visible is left out.
namespace Seekford.Controls.WPFTreeListView
{
    public enum TreeListViewFilterState
    {
        Visible
    }
}
