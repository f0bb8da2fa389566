/*
 * Themes a WinForms tool strip from ThemeState. UpdateTheme installs a professional renderer
 * backed by a colour table whose properties read ThemeState on each access. It then recolours the
 * strip and the drop-down owners of its top-level menu items through UpdateItemsOwnerTheme.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.iLogic.CommonUI.UI;

public class CommonToolStrip : ToolStrip
{
    public void UpdateTheme()
    {
        // Under the forms designer, UsageMode is Designtime, so theming is applied only in the
        // running program.
        if (LicenseManager.UsageMode == LicenseUsageMode.Runtime)
        {

            RenderMode = ToolStripRenderMode.Professional;
            Renderer = new MyRenderer();

            BackColor = ThemeState.ContextMenuBackgroundColor;
            ForeColor = ThemeState.BrowserTextColor;
            // Only the direct drop-down items of top-level menu items are visited, so deeper
            // submenus are not recoloured here.
            foreach (ToolStripItem item in Items)
            {
                if (item is ToolStripMenuItem menuItem)
                {
                    UpdateItemsOwnerTheme(menuItem.DropDownItems);
                }
            }
        }
    }

    public static void UpdateItemsOwnerTheme(ToolStripItemCollection items)
    {
        if (items == null) return;

        foreach (ToolStripItem item in items)
        {
            // The first item that has an owner decides the result: its owner is recoloured and the
            // loop stops. An empty collection, or one with no owned items, changes nothing.
            var owner = item.Owner;
            if (owner != null)
            {
                owner.BackColor = ThemeState.ContextMenuBackgroundColor;
                owner.ForeColor = ThemeState.BrowserTextColor;
                return;
            }
        }
    }

    private class MyRenderer : ToolStripProfessionalRenderer
    {
        public MyRenderer() : base(new MyColors())
        {
        }

        protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
        {
            // In the dark theme arrows are forced white. Otherwise the default arrow colour is
            // kept.
            if (ThemeState.IsDarkTheme)
                e.ArrowColor = Color.White;

            base.OnRenderArrow(e);
        }
    }

    /// <summary>
    /// The expression-bodied overrides reread ThemeState each time the renderer asks, so a later
    /// theme change shows on the next repaint. Selected buttons get a SelectColor border with a
    /// transparent fill, and pressed menu items use the hover colour.
    /// </summary>
    private class MyColors : ProfessionalColorTable
    {
        public override Color ToolStripBorder => ThemeState.BrowserBackgroundColor;
        public override Color MenuBorder => ThemeState.ContextMenuBackgroundColor;
        public override Color MenuItemSelected => ThemeState.ContextMenuHoverColor;
        public override Color MenuItemBorder => Color.Transparent;
        public override Color ToolStripDropDownBackground => ThemeState.ContextMenuBackgroundColor;
        public override Color CheckBackground => ThemeState.ContextMenuBackgroundColor;
        public override Color CheckSelectedBackground => ThemeState.SelectColor;
        public override Color ButtonPressedBorder => Color.Transparent;
        public override Color ButtonSelectedBorder => ThemeState.SelectColor;
        public override Color ButtonSelectedHighlight => Color.Transparent;
        public override Color ButtonSelectedGradientBegin => Color.Transparent;
        public override Color ButtonSelectedGradientMiddle => Color.Transparent;
        public override Color ButtonSelectedGradientEnd => Color.Transparent;
        public override Color MenuItemPressedGradientBegin => ThemeState.ContextMenuHoverColor;
        public override Color MenuItemPressedGradientMiddle => ThemeState.ContextMenuHoverColor;
        public override Color MenuItemPressedGradientEnd => ThemeState.ContextMenuHoverColor;
        public override Color SeparatorLight => ThemeState.ContextMenuSeparatorColor;
        public override Color SeparatorDark => ThemeState.ContextMenuSeparatorColor;
    }
}
