using System;
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.iLogic.CommonUI.UI;

// Implements an infinite scroll that loads the tree nodes on demand while the user scrolls.
namespace iLogic.MainDialogs
{
    /// <summary>
    /// Adds items from the enumerator under the first root node in batches, only as scrolling or
    /// resizing brings the end of the loaded rows into view. The enumerator is consumed once and is
    /// never reset.
    /// </summary>
    internal class TreeListScrollLoader<T> where T : class
    {
        private readonly TreeListWithScroll _treeView;
        private readonly IEnumerator<T> _enumerator;
        private readonly Action<TreeListNodes /* nodes */, T /* newNodeData */> _addNode;
        private bool _enumeratorAtEnd;
        private int _treeSecondLevelCount;
        private bool _inAddNodes;

        internal TreeListScrollLoader(TreeListWithScroll treeView, IEnumerator<T> enumerator, Action<TreeListNodes, T> addNode)
        {
            _treeView = treeView;
            _enumerator = enumerator;
            _addNode = addNode;

            // Check to see if the user is near the bottom of the tree and load more if they are.
            _treeView.Scroll += TreeViewOnScroll;
            _treeView.SizeChanged += TreeViewOnSizeChanged;
        }

        /// <summary>
        /// Loads the initial nodes in the tree (so at a minimum they are all showing).
        /// </summary>
        internal void InitialAddNodes()
        {
            // A padded screenful is loaded first, so the visible area is filled before the user
            // scrolls.
            AddNodes(_treeView.PaddedVisibleNodeCapacity);
        }

        private void AddNodes(int count)
        {
            // Guards against reentry: node changes during unbound loading can raise scroll or size
            // events while nodes are still being added.
            if (_inAddNodes)
            {
                return;
            }

            // The first MoveNext is called before the loop and the others only between items, so
            // Current is always valid when a node is added and the enumerator is never moved past
            // an item without adding it.
            if (!_enumerator.MoveNext())
            {
                _enumeratorAtEnd = true;
                return;
            }

            _inAddNodes = true;
            try
            {
                _treeView.BeginUnboundLoad();
                var level2Nodes = _treeView.Nodes[0].Nodes;
                // Adds up to count items; int.MaxValue loads everything that remains.
                for (var i = 0; i < count; i++)
                {
                    _addNode(level2Nodes, _enumerator.Current);
                    _treeSecondLevelCount++;

                    // This may look convoluted but we are trying to avoid doing MoveNext again in the loop
                    // since this code is called when the customer scrolls and we might hit the end of the tree
                    // which causes MoveNext to return false.
                    if (i < count - 1 && !_enumerator.MoveNext())
                    {
                        _enumeratorAtEnd = true;
                        break;
                    }
                }
            }
            finally
            {
                _treeView.EndUnboundLoad();
                _inAddNodes = false;
            }
        }

        /// <summary>
        /// Loads another padded screenful once the top visible second-level index is within one
        /// padded screen of the last loaded node. For example, with 100 loaded nodes and a capacity
        /// of 30, this adds nodes once the top index is past 70.
        /// </summary>
        private void AddNodesIfVisible(TreeListNode topNode)
        {
            // Exit if enumerator is already done
            if (_enumeratorAtEnd)
            {
                return;
            }

            var topLevel2Index = GetSecondLevelIndex(topNode);
            var paddedVisibleNodeCapacity = _treeView.PaddedVisibleNodeCapacity;

            // Exit if we have enough existing nodes to bring the height of the tree to the bottom.
            if (topLevel2Index <= _treeSecondLevelCount - paddedVisibleNodeCapacity)
            {
                return;
            }

            AddNodes(paddedVisibleNodeCapacity);
        }

        private void TreeViewOnScroll(object sender, TreeListWithScroll.ScrollEventArgs scrollEventArgs)
        {
            AddNodesIfVisible(scrollEventArgs.Top);
        }

        /// <summary>
        /// Loads every remaining item at once, so the end of the list can be reached.
        /// </summary>
        private void TreeViewOnScrollToEnd(object sender, System.EventArgs eventArgs)
        {
            if (!_enumeratorAtEnd)
            {
                AddNodes(int.MaxValue);
            }
        }

        /// <summary>
        /// A taller view shows more rows, so this repeats the same check used for scrolling.
        /// </summary>
        private void TreeViewOnSizeChanged(object sender, EventArgs eventArgs)
        {
            if (_treeView.TopNode != null)
            {
                AddNodesIfVisible(_treeView.TopNode);
            }
        }

        /// <summary>
        /// Finds the visible index of the node's second-level ancestor.
        /// </summary>
        internal static int GetSecondLevelIndex(TreeListNode node)
        {
            TreeListNode result = node;
            while (true)
            {
                var parent = node.ParentNode;
                if (parent == null)
                {
                    break;
                }
                result = node;
                node = parent;
            }
            return result.TreeList.GetVisibleIndexByNode(result);
        }
    }
}
