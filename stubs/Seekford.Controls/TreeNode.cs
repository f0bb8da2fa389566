// Stand-in for the tree list view library: a row of the view: a model, its depth and whether its children are shown.
namespace Seekford.Controls.WPFTreeListView
{
    public class TreeNode : ViewModelBase
    {
        private readonly TreeListView m_view;
        private bool m_isExpanded;

        internal TreeNode(TreeListView view, ITreeModel treeModel, int level, bool isExpanded)
        {
            m_isExpanded = isExpanded;
            m_view = view;
            TreeModel = treeModel;
            Level = level;
        }

        public ITreeModel TreeModel { get; }
        public int Level { get; }

        public bool IsExpanded
        {
            get { return m_isExpanded; }
            set
            {
                if (m_isExpanded == value)
                    return;
                m_isExpanded = value;
                RaisePropertyChanged("IsExpanded");
                m_view.Refresh();
            }
        }
    }
}
