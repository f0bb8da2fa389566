// Stand-in for the tree list view library: the root of a tree; its children are the view's top nodes.
namespace Seekford.Controls.WPFTreeListView
{
    public interface ITreeModelRoot : ITreeModel
    {
    }
}
