// The sub items of a ribbon item (list and split buttons, rows, folds, menus), or null.
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public static class InvChildItems
    {
        public static RibbonItemCollection GetChildItems(RibbonItem item)
        {
            if (item is RibbonListButton list) return list.Items;
            if (item is RibbonRowPanel row) return row.Items;
            if (item is RibbonFoldPanel fold) return fold.Items;
            if (item is RibbonMenuItem menu) return menu.Items;
            return null;
        }
    }
}
