/*
 * Extension methods that map between tree view data items and their generated TreeViewItem
 * containers at any depth, and measure how deeply a container is nested. Each tree level has its
 * own ItemContainerGenerator that knows only its direct children, so the lookups ask the tree's
 * generator first and then search depth-first through the generators of every container already
 * generated. Items under a node that has no container yet are not reached, and the lookup gives
 * null.
 */
using System.Windows;
using System.Windows.Controls;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    public static class TreeViewExtensions
    {
        public static TreeViewItem ContainerFromItem(this TreeView treeView, object item)
        {
            TreeViewItem container = (TreeViewItem)treeView.ItemContainerGenerator.ContainerFromItem(item);

            if (container != null)
                return container;

            // Not a top-level item, so the children of each generated root container are searched.
            return ContainerFromItem(treeView.ItemContainerGenerator, treeView.Items, item);
        }

        private static TreeViewItem ContainerFromItem(ItemContainerGenerator parentItemContainerGenerator, ItemCollection itemCollection, object item)
        {
            foreach (object childItem in itemCollection)
            {
                // A child without a generated container is skipped together with its whole
                // subtree.
                var parentContainer = (TreeViewItem)parentItemContainerGenerator.ContainerFromItem(childItem);

                if (parentContainer == null)
                    continue;

                var childContainer = (TreeViewItem)parentContainer.ItemContainerGenerator.ContainerFromItem(item);

                if (childContainer != null)
                    return childContainer;
                else
                {
                    // Not a direct child of this container, so its descendants are searched before
                    // the next sibling; the first match in depth-first order wins.
                    TreeViewItem result = ContainerFromItem(parentContainer.ItemContainerGenerator, parentContainer.Items, item);

                    if (result != null)
                        return result;
                }

            }
            return null;
        }

        public static object ItemFromContainer(this TreeView treeView, TreeViewItem container)
        {
            // ItemFromContainer gives DependencyProperty.UnsetValue when the container is not one
            // of the tree's own, which fails the TreeViewItem test; here and in the search below,
            // only a result that is itself a TreeViewItem is returned.
            TreeViewItem item = treeView.ItemContainerGenerator.ItemFromContainer(container) as TreeViewItem;

            if (item != null)
                return item;

            return ItemFromContainer(treeView.ItemContainerGenerator, treeView.Items, container);
        }

        private static object ItemFromContainer(ItemContainerGenerator parentItemContainerGenerator, ItemCollection itemCollection, TreeViewItem container)
        {
            foreach (object childItem in itemCollection)
            {
                var parentContainer = (TreeViewItem)parentItemContainerGenerator.ContainerFromItem(childItem);

                if (parentContainer == null)
                    continue;

                if (parentContainer.ItemContainerGenerator.ItemFromContainer(container) is TreeViewItem child)
                    return child;
                else
                {
                    if (ItemFromContainer(parentContainer.ItemContainerGenerator, parentContainer.Items, container) is TreeViewItem result)
                        return result;
                }

            }
            return null;
        }

        /// <summary>
        /// How many tree items hold this one: 0 for a top-level item.
        /// </summary>
        public static int GetDepth(this TreeViewItem item)
        {
            // ItemsControlFromItemContainer gives the control that owns the container: a parent
            // TreeViewItem for nested items, or the TreeView itself, which is not a TreeViewItem
            // and ends the recursion. An item two levels below a top-level item gives 0 + 1 + 1 =
            // 2.
            var parent = ItemsControl.ItemsControlFromItemContainer(item) as TreeViewItem;
            return parent == null ? 0 : parent.GetDepth() + 1;
        }
    }
}
