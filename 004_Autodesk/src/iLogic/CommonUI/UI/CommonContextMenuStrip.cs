/*
 * A themed WinForms context menu that, outside the designer, installs an application message
 * filter bound to itself for as long as it is open, so typed access keys can act even when the
 * mouse has not moved. The filter is created on open and removed on close or dispose.
 * TryProcessAccessKey handles a typed character by trying the built-in mnemonic handling first,
 * then searching enabled menu items and any open submenus. UpdateTheme sets a professional
 * renderer whose color table reads ThemeState and gives first-level submenus the same colors. The
 * static icon properties pick dark or light images for the current theme.
 */
using Autodesk.iLogic.CommonUI.Resources;
using Autodesk.iLogic.CommonUI.Utility;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.iLogic.CommonUI.UI
{
	public class CommonContextMenuStrip : ContextMenuStrip
	{
        private ContextMenuAccessKeyMessageFilter m_accessKeyFilter;


        public CommonContextMenuStrip()
        {
        }

        public CommonContextMenuStrip(IContainer container) :
            base(container)
        {
        }

        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);

            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                // subscribe hot key (because selection changed not triggered if mouse is not moved) 
                if (m_accessKeyFilter != null)
                    Application.RemoveMessageFilter(m_accessKeyFilter);
                // A fresh filter bound to this menu is made on every open; with the removal just
                // above, at most one filter from this menu is registered at a time.
                m_accessKeyFilter = new ContextMenuAccessKeyMessageFilter(this);
                Application.AddMessageFilter(m_accessKeyFilter);
            }
        }

        /// <summary>
        /// Disposal also removes the filter, covering a menu disposed while still open; the field
        /// is nulled so a later OnClosed does not remove it a second time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_accessKeyFilter != null)
                {
                    Application.RemoveMessageFilter(m_accessKeyFilter);
                    m_accessKeyFilter = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The filter is unregistered before base close handling, so it stops seeing application
        /// messages once the menu is closed.
        /// </summary>
        protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
        {
            if (m_accessKeyFilter != null)
            {
                Application.RemoveMessageFilter(m_accessKeyFilter);
                m_accessKeyFilter = null;
            }

            base.OnClosed(e);
        }

        // try to perform click on items that match accessKey
        internal bool TryProcessAccessKey(char charCode)
        {
            // A hidden menu takes no keys and reports the character as unhandled.
            if (!Visible)
                return false;

            // first, try primary items
            if (this.ProcessMnemonic(charCode))
                return true;

            // Used only when the built-in mnemonic handling found no match: searches top-level
            // items and, recursively, any open submenus.
            return TryPerformAccessKeyClick(Items, charCode);
        }

        /// <summary>
        /// Depth-first search that clicks the first enabled, available menu item whose text carries
        /// the mnemonic, and returns false for a null collection or no match. Example: items
        /// "&amp;Copy" and "&amp;More", where More's dropdown is open and holds "&amp;Delete";
        /// pressing d skips Copy, descends into More, and clicks Delete.
        /// </summary>
        static bool TryPerformAccessKeyClick(ToolStripItemCollection items, char charCode)
        {
            if (items == null)
                return false;

            foreach (ToolStripItem item in items)
            {
                // emulate CommonMenuItem who implements same logic in its own function "OnProcessMnemonic"
                if (!(item is ToolStripMenuItem menuItem))
                    continue;

                if (!menuItem.Enabled || !menuItem.Available)
                    continue;

                // An item with an open dropdown is searched into rather than matched itself; if
                // nothing inside matches, the loop moves on to the next sibling.
                if (menuItem.HasDropDownItems && menuItem.DropDown.Visible)
                {
                    // process in DropDown
                    if (TryPerformAccessKeyClick(menuItem.DropDownItems, charCode))
                        return true;
                }
                else if (Control.IsMnemonic(charCode, menuItem.Text))
                {
                    // current item match accessKey
                    menuItem.PerformClick();
                    // Only the first match in item order is clicked; later items with the same
                    // access key are ignored.
                    return true;
                }
            }

            return false;
        }


        #region Theme

        /// <summary>
        /// Does nothing at design time. It colors the strip, then, for each top-level menu item,
        /// recolors the owner of its dropdown items. This reaches only one level: dropdowns inside
        /// dropdowns are not touched here.
        /// </summary>
        public void UpdateTheme()
        {
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                // RenderMode & Renderer
                RenderMode = ToolStripRenderMode.Professional;
                // A new renderer is made on each call; its color table reads ThemeState every time
                // a color is requested.
                Renderer = new MyRenderer();

                // BackColor & ForeColor
                BackColor = ThemeState.ContextMenuBackgroundColor;
                ForeColor = ThemeState.BrowserTextColor;
                foreach (ToolStripItem item in Items)
                {
                    if (item is ToolStripMenuItem menuItem)
                    {
                        // Items created inside a dropdown shows the same
                        // colors of the parent dropdown
                        UpdateItemsOwnerTheme(menuItem.DropDownItems);
                    }
                }
            }
        }

        /// <summary>
        /// Colors the owner of the first item that has one and then returns, so only one owner is
        /// changed; for a dropdown's item collection that owner is the dropdown itself. A null or
        /// empty collection, or one whose items have no owner, changes nothing.
        /// </summary>
        public static void UpdateItemsOwnerTheme(ToolStripItemCollection items)
        {
            if (items == null)
                return;

            foreach (ToolStripItem item in items)
            {
                var owner = item.Owner;
                if (owner != null)
                {
                    owner.BackColor = ThemeState.ContextMenuBackgroundColor;
                    owner.ForeColor = ThemeState.BrowserTextColor;
                    return;
                }
            }
        }

        /// <summary>
        /// Resolved on every access, so each caller gets the image for the theme active at that
        /// moment.
        /// </summary>
        public static Image CheckIcon
            => ThemeState.IsDarkTheme ? CommonDarkImages.check : CommonLightImages.check;

        public static Image DeleteIcon
            => ThemeState.IsDarkTheme ? CommonDarkImages.delete : CommonLightImages.delete;

        public static Image IndeterminateIcon
            => ThemeState.IsDarkTheme ? CommonDarkImages.indeterminate : CommonLightImages.indeterminate;


        private class MyRenderer : ToolStripProfessionalRenderer
        {
            public MyRenderer() : 
                base(new MyColors())
            {
            }

            protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
            {
                // always show the access key underline
                e.TextFormat &= ~TextFormatFlags.HidePrefix;
                base.OnRenderItemText(e);
            }

            protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
            {
                e.ArrowColor = ThemeState.DropDownArrowIconColor;
                base.OnRenderArrow(e);
            }

            protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
            {
                // hide check-background because we have our own check-background design
                if (e.Item.Selected) 
                    return;

                // Unselected checked items still get the standard check background taken from the
                // color table.
                base.OnRenderItemCheck(e);
            }
        }

        /// <summary>
        /// Each color is read from ThemeState on each request. Item borders and the image margin
        /// are transparent, so only the background, hover and separator colors show.
        /// </summary>
        private class MyColors : ProfessionalColorTable
        {
            /// <summary>
            /// The border matches the background, so the menu shows no visible frame.
            /// </summary>
            public override Color MenuBorder => ThemeState.ContextMenuBackgroundColor;

            public override Color MenuItemSelected => ThemeState.ContextMenuHoverColor;
            public override Color MenuItemSelectedGradientBegin => ThemeState.ContextMenuHoverColor;
            public override Color MenuItemSelectedGradientEnd => ThemeState.ContextMenuHoverColor;
            public override Color MenuItemBorder => Color.Transparent;
            public override Color ImageMarginGradientBegin => Color.Transparent;
            public override Color ImageMarginGradientMiddle => Color.Transparent;
            public override Color ImageMarginGradientEnd => Color.Transparent;
            public override Color CheckBackground => ThemeState.ContextMenuBackgroundColor;
            public override Color CheckSelectedBackground => ThemeState.ContextMenuHoverColor;
            public override Color ButtonPressedBorder => Color.Transparent;
            public override Color ButtonSelectedBorder => Color.Transparent;
            public override Color SeparatorLight => ThemeState.ContextMenuSeparatorColor;
            public override Color SeparatorDark => ThemeState.ContextMenuSeparatorColor;
        }
        #endregion // Theme
    }
}
