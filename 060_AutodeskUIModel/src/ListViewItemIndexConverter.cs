using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Converter help to convert from ListViewItem to item, because of container virtualizing,
    /// the ListViewItem is the data context and it is not reliable.
    /// </summary>
    public class ListViewItemIndexConverter : IValueConverter
    {
        #region Interface IValueConverter's Implementation

        /// <summary>
        /// The container's data context is the owning UIMComplexItem, not the row item. The item is
        /// found by the container's position among its visual siblings.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            FrameworkElement fe = value as FrameworkElement;
            if (fe != null)
            {
                UIMComplexItem uimItem = fe.DataContext as UIMComplexItem;
                if (uimItem != null)
                {
                    DependencyObject parentDO = VisualTreeHelper.GetParent(fe);
                    if (parentDO != null)
                    {
                        // Count all the container(Listviewitem) in itemscontrol and calculate the
                        // location of specific container.
                        int chldCnt = VisualTreeHelper.GetChildrenCount(parentDO);
                        // Assumes the visual child order matches uimItem.Items, so child i maps to
                        // Items[i].
                        for (int i = 0; i < chldCnt; i++)
                        {
                            if (VisualTreeHelper.GetChild(parentDO, i) == fe)
                                return uimItem.Items[i];
                        }
                    }
                }
            }

            // Returned when the value is not a FrameworkElement, has no UIMComplexItem context or
            // no visual parent, or is not among the parent's children.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion Interface IValueConverter's Implementation
    }
}
