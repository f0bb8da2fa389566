/*
 * Context menu model that turns a chosen entry into a ContextMenuItemSelected notification on its
 * command target. A selection enters through _MenuItemSelectedCmd, which registers the click. It
 * then forwards the entry to _OnMenuItemSelectedCmd at once, or, when IsDelayedCommandInvoke is
 * set, parks it until InvokeDelayedCommand runs. EscapeWin32MenuTexts and CollapseSeparators
 * rewrite Items in place: the first turns ampersand markers into WPF underscores, and the second
 * trims leading, trailing and repeated separators.
 */
using System;
using System.Linq;
using System.Windows;

namespace Autodesk.UIModel
{
    [Class(Name = "UIMContextMenu")]
    [System.Windows.Markup.ContentProperty("Items")]
    public class UIMContextMenu : UIMComplexItem
    {
        #region Public Methods

        /// <summary>
        /// Holds the entry picked while delayed invoke is on; a later pick overwrites an earlier
        /// one, so only the last one fires, and InvokeDelayedCommand clears it after firing.
        /// </summary>
        private UIMContextMenuItem _DelayedMenuItemSelection;
        /// <summary>
        /// Context Menu constructor
        /// </summary>
        public UIMContextMenu()
        {
            Template = UITemplate.NoTemplate;
            CheckSeparatorsVisibility = true;
        }

        public void EscapeWin32MenuTexts()
        {
            foreach (UIMItem item in Items)
            {
                if (item.Text != null)
                {
                    // Every ampersand is replaced, so "&Open" becomes "_Open"; menu items whose
                    // text had no ampersand get RecognizesAccessKey set to false.
                    bool needRecognizeShortcut = item.Text.Contains("&");
                    if (needRecognizeShortcut)
                    {
                        item.Text = item.Text.Replace("&", "_");
                    }

                    UIMContextMenuItem menuItem = item as UIMContextMenuItem;
                    if (menuItem != null)
                    {
                        menuItem.RecognizesAccessKey = needRecognizeShortcut;
                    }
                }
            }
        }

        /// <summary>
        /// An explicitly assigned CmdTarget wins; only when it is null does the base lookup decide.
        /// </summary>
        protected override UIMCmdTarget _GetCmdTargetOverride()
        {
            if (CmdTarget != null)
            {
                return CmdTarget;
            }

            return base._GetCmdTargetOverride();
        }

        public UIMCmdTarget CmdTarget { get; set; }

        /// <summary>
        /// Indicates wether we want the command invokation to be delayed
        /// </summary>
        public bool IsDelayedCommandInvoke { get; set; }

        /// <summary>
        /// When disposing, a selection still waiting for InvokeDelayedCommand is disposed before
        /// the base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(_DelayedMenuItemSelection != null)
                {
                    _DelayedMenuItemSelection.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        protected override void _MenuItemSelectedCmd(object sender)
        {
            UIMContextMenuItem item = sender as UIMContextMenuItem;
            // Entries without an Id are ignored entirely: no click is registered and nothing fires
            // or is stored.
            if (item == null || item.Id == null || item.Id.Length == 0)
            {
                return;
            }

            item.RegisterClick(true);

            if (IsDelayedCommandInvoke)
            {
                _DelayedMenuItemSelection = item;
            }
            else
            {
                _OnMenuItemSelectedCmd(item);
            }
        }

        /// <summary>
        /// Excutes a delayed command
        /// </summary>
        internal void InvokeDelayedCommand()
        {
            if (IsDelayedCommandInvoke && _DelayedMenuItemSelection != null)
            {
                _OnMenuItemSelectedCmd(_DelayedMenuItemSelection);
                _DelayedMenuItemSelection = null;
            }
        }

        /// <summary>
        /// Sends the notification with this menu as sender, then passes the entry to
        /// PP_RecordContextMenu with the panel found for this menu; that second call happens even
        /// when there is no command target.
        /// </summary>
        protected virtual void _OnMenuItemSelectedCmd(UIMContextMenuItem item)
        {
            UIMCmdTarget target = GetCmdTarget();
            if (target != null)
            {
                target.fire_NotifyEvent(EUIMNotifyCode.ContextMenuItemSelected, this, item, null);
            }

            Util.ADPUtil.PP_RecordContextMenu(CmdPanel.FindByItem(this), item);
        }

        #endregion // Public Methods

        /// <summary>
        /// Collapses the separators, the separator at the beginning will always be removed
        /// </summary>
        public void CollapseSeparators()
        {
            bool previousIsSeparator = false;
            int index = 0;
            // A manual index is used because removals shift later items left; branches that remove
            // at or before index continue without advancing. Example: [Sep, A, Sep, Sep, B] drops
            // the leading Sep, then at the second Sep of the pair drops the first one, leaving [A,
            // Sep, B].
            while (index < Items.Count)
            {
                if (Items[index] is UIMSeparator)
                {
                    if(index == 0)
                    {
                        //remove the separator at the start if it is the first item
                        Items.RemoveAt(index);
                        continue;
                    }
                    else if(previousIsSeparator)
                    {
                        //if the previous item is a separator, remove the previous one
                        int previous = index - 1;
                        // Removing the earlier separator moves the current one back to index - 1;
                        // if index then equals Count, that separator was the last item and is
                        // removed as well, so [A, Sep, Sep] ends as [A].
                        if( (previous >= 0) )
                        {
                            Items.RemoveAt(previous);
                        }

                        //if it is already the last entry, then remove the separator
                        if(index == Items.Count)
                        {
                            previous = index - 1;//get a new previous
                            Items.RemoveAt(previous);
                            continue;
                        }
                        // The index is not advanced: the item now at index has not been checked
                        // yet, and previousIsSeparator stays true because a separator still sits
                        // just before it.
                        continue;
                    }
                    else if(index == Items.Count - 1)
                    {
                        //if it is the last item, remove it since it is already a separator
                        Items.RemoveAt(index);
                    }
                    previousIsSeparator = true;
                }
                else
                {
                    previousIsSeparator = false;
                }
                index++;
            }
        }
    }
}
