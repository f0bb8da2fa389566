using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Autodesk.UIModel
{
    /// <summary>
    /// A converter which will make controls under one listviewitem generate different distance left on the fly,
    /// by different container will make the distance different, for a simple listviewitem having only one item,
    /// just like hyperlabel, checkbox, textbox, etc. we need more spacing for them to stay away from the border.
    /// While for a combination of several items in one line, the text, textbox and icon button, we don't need
    /// too much space, just some cell spacing.
    /// </summary>
    public class ListViewItemCellMarginConverter : IValueConverter
    {
        #region Interface IValueConverter's Implementation

        /// <summary>
        /// Any cell after the first in a row gets the plain cell margin. A first cell gets a margin
        /// chosen by its row's group, and otherwise by its list.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            UIMItem uimItem = value as UIMItem;
            if (uimItem != null)
            {
                UIMListViewItem listViewItem = uimItem.Parent as UIMListViewItem;
                if (listViewItem != null)
                {
                    // Not first cell.
                    if (listViewItem.Items.IndexOf(uimItem) != 0)
                        return Module.ThemeResource["ListView.Cell.Margin"];

                    // Invisible group.
                    UIMListViewGroupItem groupItem = listViewItem.Group;
                    if (groupItem != null)
                    {
                        // Exact type check, so types derived from UIMInvisibleGroupItem get the
                        // visible-group margin.
                        if (groupItem.GetType() == typeof(UIMInvisibleGroupItem))
                            return Module.ThemeResource["InvisibleGroupListView.FirstCell.Margin"];

                        return Module.ThemeResource["GroupListView.FirstCell.Margin"];
                    }

                    // Reached only when the row has no group, so group margins take precedence
                    // over the header and label rule.
                    if (listViewItem.ParentList != null)
                    {
                        // Visible group by listview's HasHeader propertiy,
                        // or just a label(for ListView as Logo).
                        if (uimItem is UIMLabel || listViewItem.ParentList.HasHeader)
                            return Module.ThemeResource["ListView.FirstCell.Margin"];
                    }
                }
            }

            // Also the result for values that are not UIMItems, items outside a UIMListViewItem,
            // and first cells that are not labels in a list without a header.
            return Module.ThemeResource["ListView.Cell.Margin"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion Interface IValueConverter's Implementation
    }
}
