// Stand-in for DevExpress WinForms (DevExpress.XtraBars): an item that opens a sub-menu of other items (a drop-down button on a bar).
namespace DevExpress.XtraBars
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class BarSubItem : BarItem
    {
        private BarItemLinkCollection m_links;

        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();

        /// <summary>The sub-menu's links (those the designer persisted first).</summary>
        public BarItemLinkCollection ItemLinks => m_links ??= BarItemLinkCollection.Of(LinksPersistInfo);

        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);

        internal override ToolStripItem CreateMenuItem()
        {
            var entry = new ToolStripMenuItem(Caption, ShownImage) { Enabled = Enabled, Visible = Visibility != BarItemVisibility.Never };
            ItemLinks.AddMenuItems(entry.DropDownItems, Manager);
            return entry;
        }

        internal override ToolStripItem CreateToolStripItem()
        {
            var button = new ToolStripDropDownButton(Caption, ShownImage) { Enabled = Enabled };
            button.DropDownOpening += (sender, e) =>
            {
                button.DropDownItems.Clear();
                ItemLinks.AddMenuItems(button.DropDownItems, Manager);
            };
            button.DropDownItems.Add(new ToolStripSeparator());
            // Only Enabled follows later changes; a caption, image or visibility set after the bar
            // is built stays as it was, unlike DevExpress, which redraws the item.
            EnabledChanged += () => button.Enabled = Enabled;
            return button;
        }

        private event System.Action EnabledChanged;

        protected override void Update()
        {
            base.Update();
            EnabledChanged?.Invoke();
        }
    }
}
