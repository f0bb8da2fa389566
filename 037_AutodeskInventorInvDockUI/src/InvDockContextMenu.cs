/*
 * Provides a themed WPF context menu for a docked dialog, with clicks and open/close events sent
 * to the host through InvDockCommTerm.Current. A menu item's selection runs MenuItemSelectedCmd.
 * That command looks up the item's bindings and sends the id and the bound source string of the
 * first matching binding to the host. Open and close notices are sent only once IsReadyForPopup
 * has been set by the caller.
 */
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Autodesk.UIModel;

namespace Autodesk.Inventor.InvDockUI
{
    internal class InvDockContextMenu : ContextMenu, IThemeSupport
    {
        /// <summary>
        /// Host handle of the dialog this menu belongs to. It is sent with every message.
        /// </summary>
        private ulong hDialogHandle;

        /// <summary>
        /// Stays false until set from outside, and blocks open and close notices until then.
        /// </summary>
        public bool IsReadyForPopup { get; set; } = false;

        internal InvDockContextMenu(ulong hDialog)
            : base()
        {
            this.Style = Module.StylesResource["UIMContextMenuStyle"] as Style;
            this.MenuItemSelectedCmd = new UIMRelayCommand(_MenuItemSelectedCmd);

            // Setting the menu as its own data context lets its style bind to MenuItemSelectedCmd
            // and Theme.
            this.DataContext = this;

            hDialogHandle = hDialog;
        }

        public ICommand MenuItemSelectedCmd { get; private set; }

        public UIMColorTheme Theme { get { return UIMThemeManager.Instance.UIMTheme; } }

        private void _MenuItemSelectedCmd(object sender)
        {
            UIMContextMenuItem cmItem = sender as UIMContextMenuItem;
            // Items without an id are ignored, because the id is how bindings are matched and how
            // the host identifies the item.
            if (cmItem == null || cmItem.Id == null || cmItem.Id.Length == 0)
                return;

            // This id is also handled locally. It hides presets on the root item, and
            // IsChecked.Value throws if the checked state is null. The bindings are still
            // processed afterwards.
            if (cmItem.Id == "CM_DEFAULT_HIDE_PRESETS")
            {
                var rparent = UIMItem_Extensions.GetRoot(cmItem);
                if (rparent != null)
                    rparent.HidePresets(cmItem.IsChecked.Value);
            }

            UIModel.UIMBinding.UIMItemBindings binds = UIModel.UIMBinding.UIMItemBindingUtil.GetBindings(cmItem);
            if (binds == null)
                return;

            // Any() stops at the first binding that reports a click, so at most one message is
            // sent per click.
            binds.Any(x =>
            {
                if (x.Item.Id == cmItem.Id)
                {
                    // A binding whose source string is null or empty does not count. The search
                    // moves on to the next binding with the same id.
                    string pos = UIModel.UIMBinding.UIMItemBindingUtil.BindToPropertyObjectSource(x);
                    if (pos != null && pos.Length > 0)
                    {
                        InvDockCommTerm.Current.OnContextMenuItemClick(hDialogHandle, cmItem.Id, pos);
                        return true;
                    }
                }
                return false;
            });
        }

        protected override void OnClosed(RoutedEventArgs e)
        {
            if(IsReadyForPopup)
                InvDockCommTerm.Current.OnContextMenuIndication(hDialogHandle, false);
            base.OnClosed(e);
        }

        protected override void OnOpened(RoutedEventArgs e)
        {
            if (IsReadyForPopup)
                InvDockCommTerm.Current.OnContextMenuIndication(hDialogHandle, true);
            base.OnOpened(e);
        }
    }
}
