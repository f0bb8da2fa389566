// Stand-in for the tree list view library: a tree node model with its children.
namespace Seekford.Controls.WPFTreeListView
{
    using System.Collections.ObjectModel;

    public class TreeModelBase : ViewModelBase, ITreeModel
    {
        public ObservableCollection<ITreeModel> Children { get; } = new ObservableCollection<ITreeModel>();
    }
}
