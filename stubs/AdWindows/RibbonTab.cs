// Stand-in for the ribbon control library: a ribbon tab and its panels.
using System.Collections.ObjectModel;

namespace Autodesk.Windows
{
    public class RibbonTab
    {
        public string Id { get; set; }

        public Collection<RibbonPanel> Panels { get; } = new Collection<RibbonPanel>();

        /// <summary>The first panel whose source has this id, or null.</summary>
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
    }
}
