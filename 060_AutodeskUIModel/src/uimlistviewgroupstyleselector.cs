/*
 * Picks a container style for each group by reading the item's public Name property through
 * reflection, which is expected to hold the group object. Invisible groups, and anything that is
 * not a group item, get InvisibleGroupStyle; other group items get DefaultGroupStyle.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.UIModel
{
    public class UIMListViewGroupStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            object groupName = item.GetType().GetProperty("Name").GetValue(item);
            string styleKey;
            if (groupName is UIMInvisibleGroupItem)
            {
                styleKey = "InvisibleGroupStyle";
            }
            else if (groupName is UIMListViewGroupItem)
            {
                styleKey = "DefaultGroupStyle";
            }
            else
            {
                styleKey = "InvisibleGroupStyle";
            }

            return Module.ListViewResource[styleKey] as Style;
        }
    }
}
