/*
 * Holds the state behind a document-structure tree list view: the model tree root, the selected
 * node, a highlight color and the displayed node collection. The view model walks the model tree
 * to count nodes or to set highlight flags from a set of entity ids. Selection can be set by node
 * or by id; the id form looks nodes up in TreeNodes, so TreeNodes has to be assigned first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seekford.Controls.WPFTreeListView;
using System.Windows.Media;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    public class DocumentStructureViewModel : ViewModelBase, ITreeListViewFilter
    {
        private readonly ITreeModelRoot _treeListModel = new TreeModelRoot();

        private TreeNode _selectedNode;
        private object _treeNodes;
        private Color _highlightColor;

        public ITreeModelRoot TreeListModel
        {
            get { return _treeListModel; }
        }

        public TreeNode SelectedNode
        {
            get { return _selectedNode; }
            set
            {
                if (_selectedNode == value)
                    return;
                _selectedNode = value;
                RaisePropertyChanged("SelectedNode");
                // SelectedNodeId is derived from the selected node, so its change is announced as
                // well.
                RaisePropertyChanged("SelectedNodeId");
            }
        }

        public int SelectedNodeId
        {
            // Gives -1 when nothing is selected or when the selected node's model is not a
            // DocumentNodeTreeModel.
            get { return (_selectedNode?.TreeModel as DocumentNodeTreeModel)?.Id ?? -1; }
            set
            {
                // Without a node collection no lookup is possible, and the current selection is
                // kept.
                if (TreeNodes == null)
                    return;

                var found = false;
                // Only the items held by the ItemCollection are scanned, and the first node with a
                // matching id wins. A non-null TreeNodes that is not an ItemCollection makes this
                // cast throw.
                foreach (TreeNode node in (System.Windows.Controls.ItemCollection)TreeNodes)
                {
                    if ((node.TreeModel as DocumentNodeTreeModel)?.Id == value)
                    {
                        SelectedNode = node;
                        found = true;
                        break;
                    }
                }

                // An id with no matching node clears the selection.
                if (!found)
                    SelectedNode = null;
            }
        }

        public int TotalNodeCount
        {
            get
            {
                // The count is recomputed by walking the whole model tree on each read, and no
                // change notification is raised for it.
                if (TreeListModel != null)
                    return GetAllNodes( ).Count( );
                return 0;
            }
        }

        public int HighlightedNodeCount
        {
            get
            {
                if (TreeListModel != null)
                    return GetAllNodes( ).Count(nodeModel => nodeModel.IsHighlighted);
                return 0;
            }
        }

        private IEnumerable<DocumentNodeTreeModel> GetAllNodes( )
        {
            return GetAllNodes(TreeListModel);
        }

        private IEnumerable<DocumentNodeTreeModel> GetAllNodes(ITreeModel root )
        {
            if (root == null)
                return new DocumentNodeTreeModel[0];

            // Yields all direct children first, then each child's subtree in turn. With root
            // children A and B, where A holds A1, the order is A, B, A1. Every child must be a
            // DocumentNodeTreeModel, or the cast throws during enumeration.
            return root.Children.Concat(root.Children.SelectMany(GetAllNodes)).Cast<DocumentNodeTreeModel>( );
        }

        public string NoRowsDefaultMessage
        {
            get { return "No items"; }
        }

        public object TreeNodes
        {
            get { return _treeNodes; }
            set { _treeNodes = value; }
        }

        public Color HighlightColor
        {
            get { return _highlightColor; }
            set
            {
                if (_highlightColor == value)
                    return;
                _highlightColor = value;
                RaisePropertyChanged("HighlightColor");
            }
        }

        public TreeListViewFilterState GetFilterState(ITreeModel treeModel)
        {
            // Every node is reported visible, so no filtering is applied.
            return TreeListViewFilterState.Visible;
        }

        public void SetHighlightedEntities(HashSet<int> entityIds)
        {
            // Nodes whose id is not in the set lose their highlight, and ids with no node are
            // ignored.
            foreach (var nodeModel in GetAllNodes( ))
                nodeModel.IsHighlighted = entityIds.Contains(nodeModel.Id);
        }
    }

    public class DocumentNodeTreeModel : TreeModelBase
    {
        private readonly int _id;
        private bool _isDeleted;
        private bool _isHighlighted;
        private readonly DocumentStructureViewModel _parentViewModel;

        public DocumentNodeTreeModel(int id, DocumentStructureViewModel parentViewModel)
        {
            _parentViewModel = parentViewModel;
            _id = id;
        }

        public int Id
        {
            get { return _id; }
        }

        public DocumentStructureViewModel ParentViewModel
        {
            get { return _parentViewModel; }
        }

        public bool IsDeleted
        {
            get { return _isDeleted; }
            set
            {
                if (_isDeleted == value)
                    return;
                _isDeleted = value;
                RaisePropertyChanged("IsDeleted");
            }
        }

        public bool IsHighlighted
        {
            get { return _isHighlighted; }
            set
            {
                if (_isHighlighted == value)
                    return;
                _isHighlighted = value;
                RaisePropertyChanged("IsHighlighted");
            }
        }
    }
}
