/*
 * Resolves a mouse press to a model item by walking from the event's original source through its
 * parents to the first FrameworkElement whose DataContext is a UIMItem.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.UIModel.Util;

namespace Autodesk.UIModel
{
    internal class UIMListViewUtil
    {
        /// <summary>
        /// With a UIMListViewItem as rootItem, only that row or one of its DataItems is accepted,
        /// and other items are skipped. A null or other root takes the first UIMItem found. Returns
        /// null when nothing qualifies.
        /// </summary>
        internal static UIMItem GetClickItem(MouseButtonEventArgs e, UIMComplexItem rootItem)
        {
            FrameworkElement source = e.OriginalSource as FrameworkElement;
            UIMItem mousePickItem = null;
            foreach (DependencyObject elm in VisualTreeHelperEx.GetParentsIncludingSelf(source))
            {
                if (elm is FrameworkElement fe)
                {
                    if (fe.DataContext is UIMItem item) {
                        // When rootItem is specified, stop at that point. For example, items in ListView row can not escape from there.
                        if (rootItem != null) {
                            if (rootItem is UIMListViewItem listViewItem) {
                                if (item != listViewItem && listViewItem.DataItems.IndexOf(item) == -1) {
                                    continue;
                                } else {
                                    mousePickItem = item;
                                    break;
                                }
                            }
                        }
                        mousePickItem = item;
                        break;
                    }
                }
            }
            return mousePickItem;
        }
    }
}
