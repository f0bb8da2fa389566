// Stand-in for the tree list view library: the root model that a view model fills with the top nodes.
namespace Seekford.Controls.WPFTreeListView
{
    public class TreeModelRoot : TreeModelBase, ITreeModelRoot
    {
    }
}
