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
        public bool BeginGroup { get; set; }

        /// <summary>Closes the link's editor: its text becomes the item's value.</summary>
        public void CloseEditor() => (Item as BarEditItem)?.CloseEditor();
    }
}
