// Stand-in for the ribbon control library: finds an item by id among items and, when asked, their sub items (rows, folds, lists, menus).
using System.Collections.Generic;

namespace Autodesk.Windows
{
    internal static class RibbonItemSearch
    {
        public static IEnumerable<RibbonItem> Children(RibbonItem item)
        {
            if (item is RibbonListButton list) return list.Items;
            if (item is RibbonRowPanel row) return row.Items;
            if (item is RibbonFoldPanel fold) return fold.Items;
            if (item is RibbonMenuItem menu) return menu.Items;
            return new RibbonItem[0];
        }

        public static RibbonItem Find(IEnumerable<RibbonItem> items, string id, bool searchSubItems)
        {
            foreach (RibbonItem item in items)
            {
                if (item.Id == id)
                {
                    return item;
                }
                if (searchSubItems)
                {
                    RibbonItem found = Find(Children(item), id, true);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
    }
}
