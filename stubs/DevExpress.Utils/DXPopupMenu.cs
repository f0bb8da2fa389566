// Stand-in for DevExpress WinForms (DevExpress.Utils): a popup menu of menu items, shown as a WinForms context menu.
namespace DevExpress.Utils.Menu
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    public class DXPopupMenu
    {
        public List<DXMenuItem> Items { get; } = new List<DXMenuItem>();

        /// <summary>Shows the visible items at a point of a control; a click runs the item.</summary>
        public ContextMenuStrip Show(Control control, Point point)
        {
            var strip = new ContextMenuStrip();
            foreach (DXMenuItem item in Items)
            {
                if (!item.Visible)
                {
                    continue;
                }
                if (item.BeginGroup && strip.Items.Count > 0)
                {
                    strip.Items.Add(new ToolStripSeparator());
                }
                DXMenuItem clicked = item;
                var entry = new ToolStripMenuItem(item.Caption, null, (sender, e) => clicked.PerformClick()) { Enabled = item.Enabled };
                entry.Checked = item is DXMenuCheckItem check && check.Checked;
                strip.Items.Add(entry);
            }
            strip.Show(control, point);
            return strip;
        }
    }
}
