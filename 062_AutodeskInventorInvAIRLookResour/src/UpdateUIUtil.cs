// Updates ribbon items from the host's command states: enabled, active, visible; trims separators that separate nothing.
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public static class UpdateUIUtil
    {
        /// <summary>
        /// Takes the command's state from the host. visible -1 leaves the item's visibility as it is, else 1 shows it and 0
        /// hides it; it comes back as what the host reported.
        /// </summary>
        public static void UpdateItem(RibbonItem item, ref int visible)
        {
            if (item == null || string.IsNullOrEmpty(item.Id) || InvFlowRibbonUtil.MessageDispatcher == null)
            {
                return;
            }
            bool active;
            int hostVisible;
            string label;
            item.IsEnabled = InvFlowRibbonUtil.MessageDispatcher.IsCommandEnabled(item.Id, out active, out hostVisible, out label);
            if (item is RibbonCommandItem command)
            {
                command.IsActive = active;
            }
            if (visible != -1)
            {
                item.IsVisible = visible == 1;
            }
            visible = hostVisible;
        }

        /// <summary>Updates a list button's items; the button is shown while one of them is. True when its visibility changed.</summary>
        public static bool DoUpdateUI(RibbonListButton button, bool maintainHiddenItems, bool firstTime)
        {
            bool anyVisible = false;
            foreach (RibbonItem item in button.Items)
            {
                int visible = maintainHiddenItems ? -1 : 1;
                UpdateItem(item, ref visible);
                anyVisible |= item.IsVisible && !item.IsSeparator();
            }
            TrimSeparators(button.Items);
            bool changed = firstTime || button.IsVisible != anyVisible;
            button.IsVisible = anyVisible;
            return changed;
        }

        /// <summary>Hides the separators that do not stand between two visible items.</summary>
        public static void TrimSeparators(RibbonItemCollection items)
        {
            RibbonItem pending = null;
            bool seenVisible = false;
            foreach (RibbonItem item in items)
            {
                if (item.IsSeparator())
                {
                    item.IsVisible = false;
                    if (seenVisible && pending == null)
                    {
                        pending = item;
                    }
                }
                else if (item.IsVisible)
                {
                    if (pending != null)
                    {
                        pending.IsVisible = true;
                        pending = null;
                    }
                    seenVisible = true;
                }
            }
        }
    }
}
