// Stand-in for DevExpress WinForms (DevExpress.XtraBars): an item's place in a menu or sub-menu (whether a group starts before it);
// for an edit item, its editor.
namespace DevExpress.XtraBars
{
    public class BarItemLink
    {
        internal BarItemLink(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public BarItem Item { get; }

        /// <summary>The item's button on the screen (empty while it is on no shown bar).</summary>
        public System.Drawing.Rectangle ScreenBounds => Item.Button?.Owner == null ? System.Drawing.Rectangle.Empty : Item.Button.Owner.RectangleToScreen(Item.Button.Bounds);
        public bool BeginGroup { get; set; }

        /// <summary>Closes the link's editor: its text becomes the item's value.</summary>
        public void CloseEditor() => (Item as BarEditItem)?.CloseEditor();
    }
}
