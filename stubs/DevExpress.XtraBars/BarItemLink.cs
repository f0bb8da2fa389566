// Stand-in for DevExpress WinForms (DevExpress.XtraBars): an item as a bar shows it, and where it is on the screen.
namespace DevExpress.XtraBars
{
    using System.Drawing;

    public class BarItemLink
    {
        public BarItemLink(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }

        /// <summary>The item's button on the screen (empty while it is on no shown bar).</summary>
        public Rectangle ScreenBounds => Item.Button?.Owner == null ? Rectangle.Empty : Item.Button.Owner.RectangleToScreen(Item.Button.Bounds);
    }
}
