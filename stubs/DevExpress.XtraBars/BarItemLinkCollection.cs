// Stand-in for DevExpress WinForms (DevExpress.XtraBars): the links of a menu or sub-menu, in order.
namespace DevExpress.XtraBars
{
    using System.Collections;
    using System.Collections.Generic;

    public class BarItemLinkCollection : IEnumerable<BarItemLink>
    {
        private readonly List<BarItemLink> m_links = new List<BarItemLink>();

        public int Count => m_links.Count;

        public BarItemLink this[int index] => m_links[index];

        /// <summary>The links of the items that a designer persisted.</summary>
        internal static BarItemLinkCollection Of(IEnumerable<LinkPersistInfo> persisted)
        {
            var links = new BarItemLinkCollection();
            foreach (LinkPersistInfo info in persisted)
            {
                links.Add(info.Item, info.BeginGroup);
            }
            return links;
        }

        public BarItemLink Add(BarItem item) => Add(item, false);

        public BarItemLink Add(BarItem item, bool beginGroup)
        {
            var link = new BarItemLink(item, beginGroup);
            m_links.Add(link);
            return link;
        }

        public void Remove(BarItemLink link) => m_links.Remove(link);

        public IEnumerator<BarItemLink> GetEnumerator() => m_links.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>The shown links as menu items (a separator where a group starts).</summary>
        internal void AddMenuItems(System.Windows.Forms.ToolStripItemCollection items, BarManager manager)
        {
            foreach (BarItemLink link in m_links)
            {
                link.Item.Manager ??= manager;
                // Only Never hides a link here; OnlyInCustomizing items are still listed, though
                // DevExpress shows those only while bars are customized.
                if (link.Item.Visibility == BarItemVisibility.Never)
                {
                    continue;
                }
                if (link.BeginGroup && items.Count > 0)
                {
                    items.Add(new System.Windows.Forms.ToolStripSeparator());
                }
                items.Add(link.Item.CreateMenuItem());
            }
        }
    }
}
