// Stand-in for the flow-ribbon library: a panel's content whose items flow to the panel's width; items after a panel break are in the slide-out. Nothing is laid out, so the flowed items are the items.
using Autodesk.Windows;

namespace Autodesk.Ribbon.FlowRibbon
{
    public class FlowRibbonPanelSource : RibbonPanelSource
    {
        public bool NeedsReflow { get; set; }

        /// <summary>All items of the panel, as given.</summary>
        public RibbonItemCollection OriginalItems => Items;

        public static RibbonItemCollection FlowItems(RibbonPanelSource source)
        {
            return source.Items;
        }

        public static bool IsFlowPlaceHolder(RibbonItem item)
        {
            return item is FlowRibbonPlaceHolder;
        }

        public RibbonItemEnumerator GetFlowItemEnumerator()
        {
            return new RibbonItemEnumerator(Items);
        }

        private int BreakIndex()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i] is RibbonPanelBreak)
                {
                    return i;
                }
            }
            return -1;
        }

        public bool HasSlideout()
        {
            return BreakIndex() >= 0;
        }

        public void AddSlideout()
        {
            if (!HasSlideout())
            {
                Items.Add(new RibbonPanelBreak());
            }
        }

        public bool IsItemInMainPanel(RibbonItem item)
        {
            int index = Items.IndexOf(item);
            int breakIndex = BreakIndex();
            return index >= 0 && (breakIndex < 0 || index < breakIndex);
        }

        public void AddItem(RibbonItem item)
        {
            Items.Add(item);
            NeedsReflow = true;
        }

        /// <summary>Inserts the item after (or before) another item; at the end when that item is not in the panel.</summary>
        public void InsertItem(RibbonItem item, RibbonItem itemAfter, bool bAfter)
        {
            int index = itemAfter == null ? -1 : Items.IndexOf(itemAfter);
            if (index < 0)
            {
                Items.Add(item);
            }
            else
            {
                Items.Insert(bAfter ? index + 1 : index, item);
            }
            NeedsReflow = true;
        }

        public void InsertBeforeSlideout(RibbonItem item)
        {
            int breakIndex = BreakIndex();
            if (breakIndex < 0)
            {
                Items.Add(item);
            }
            else
            {
                Items.Insert(breakIndex, item);
            }
            NeedsReflow = true;
        }

        public bool MoveToSlideout(RibbonItem item)
        {
            if (!Items.Remove(item))
            {
                return false;
            }
            AddSlideout();
            Items.Add(item);
            NeedsReflow = true;
            return true;
        }

        public bool MoveFromSlidout(RibbonItem item)
        {
            if (!Items.Remove(item))
            {
                return false;
            }
            InsertBeforeSlideout(item);
            return true;
        }

        /// <summary>Whether the item (or the group that holds it, given back) is in the main part of the panel.</summary>
        public bool IsItemInMainPanel(RibbonItem item, ref IFlowRibbonExpandableParent parentOfItem, ref bool itemInSlideout)
        {
            RibbonItem top = item;
            foreach (RibbonItem candidate in Items)
            {
                var parent = candidate as IFlowRibbonExpandableParent;
                if (parent != null && parent.ExpandableItems.Contains(item))
                {
                    parentOfItem = parent;
                    top = candidate;
                }
            }
            itemInSlideout = Items.Contains(top) && !IsItemInMainPanel(top);
            return IsItemInMainPanel(top);
        }

        public bool RemoveItem(RibbonItem item)
        {
            NeedsReflow = true;
            return Items.Remove(item);
        }

        public bool RemoveItem(string id)
        {
            RibbonItem item = FindItem(id);
            NeedsReflow = item != null;
            return item != null && Items.Remove(item);
        }

        public void Resize(RibbonItem item, RibbonItemSize size)
        {
            item.Size = size;
            NeedsReflow = true;
        }

        /// <summary>Resizes the item to the size of that name (Standard, Large).</summary>
        public void Resize(RibbonItem item, string size)
        {
            Resize(item, (RibbonItemSize)System.Enum.Parse(typeof(RibbonItemSize), size));
        }

        /// <summary>Remembers a button that the user resized, so that a reflow keeps its size; the item keeps its size here.</summary>
        public void CacheResizedButton(RibbonItem item)
        {
        }
    }
}
