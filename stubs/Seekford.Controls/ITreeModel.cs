// Stand-in for the tree list view library: a node of the tree that the view shows, with its children.
namespace Seekford.Controls.WPFTreeListView
{
    using System.Collections.ObjectModel;

    public interface ITreeModel
    {
        ObservableCollection<ITreeModel> Children { get; }
    }
}
