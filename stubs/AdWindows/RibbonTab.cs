// Stand-in for the ribbon control library: a ribbon tab and its panels.
using System.Collections.Specialized;

namespace Autodesk.Windows
{
    public class RibbonTab
    {
        public RibbonTab()
        {
            Panels.CollectionChanged += (sender, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (RibbonPanel panel in e.NewItems)
                    {
                        panel.Tab = this;
                    }
                }
            };
        }

        public string Id { get; set; }

        public string Title { get; set; }

        public string KeyTip { get; set; }

        public bool IsVisible { get; set; } = true;

        public bool IsActive { get; set; }

        public bool IsContextualTab { get; set; }

        public bool IsMergedContextualTab { get; set; }

        // Kept as an object, so that the class names no WPF type in its fields and loads under mono.
        private object m_ribbonControl;

        public RibbonControl RibbonControl
        {
            get { return (RibbonControl)m_ribbonControl; }
            set { m_ribbonControl = value; }
        }

        public RibbonPanelCollection Panels { get; } = new RibbonPanelCollection();

        public RibbonPanel FindPanel(string id)
        {
            foreach (RibbonPanel panel in Panels)
            {
                if (panel.Source != null && panel.Source.Id == id)
                {
                    return panel;
                }
            }
            return null;
        }

        public RibbonItem FindItem(string id, ref RibbonPanel panel)
        {
            return FindItem(id, ref panel, true);
        }

        /// <summary>The item of that id in the tab's panels; panel is the panel that holds it.</summary>
        public RibbonItem FindItem(string id, ref RibbonPanel panel, bool searchSubItems)
        {
            foreach (RibbonPanel candidate in Panels)
            {
                RibbonItem item = candidate.Source == null ? null : RibbonItemSearch.Find(candidate.Source.Items, id, searchSubItems);
                if (item != null)
                {
                    panel = candidate;
                    return item;
                }
            }
            return null;
        }
    }
}
