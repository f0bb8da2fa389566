// Stand-in for DevExpress WinForms (DevExpress.XtraBars): a context menu of bar items, shown as a WinForms context menu strip made from
// the items' state when it pops up.
namespace DevExpress.XtraBars
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class PopupMenu : Component, ISupportInitialize
    {
        private BarItemLinkCollection m_links;

        public PopupMenu()
        {
        }

        public PopupMenu(IContainer container)
        {
            container.Add(this);
        }

        public BarManager Manager { get; set; }
        public string Name { get; set; } = "";
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();

        /// <summary>The menu's links (those the designer persisted first).</summary>
        public BarItemLinkCollection ItemLinks => m_links ??= BarItemLinkCollection.Of(LinksPersistInfo);

        /// <summary>The menu while it is shown.</summary>
        internal ContextMenuStrip Strip { get; private set; }

        /// <summary>Shows the menu at a screen point.</summary>
        public void ShowPopup(Point point)
        {
            Strip?.Close();
            var strip = new ContextMenuStrip();
            ItemLinks.AddMenuItems(strip.Items, Manager);
            strip.Closed += (sender, e) => { if (Strip == strip) Strip = null; };
            Strip = strip;
            Manager?.MenuShown(this);
            strip.Show(point);
        }

        public void HidePopup() => Strip?.Close();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
