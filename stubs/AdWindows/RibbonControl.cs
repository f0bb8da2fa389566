// Stand-in for the ribbon control library: a ribbon with its id and tabs (a model; nothing is drawn).
using System.Collections.ObjectModel;

namespace Autodesk.Windows
{
    public class RibbonControl
    {
        public string Id { get; set; }

        public Collection<RibbonTab> Tabs { get; } = new Collection<RibbonTab>();

        public RibbonTab ActiveTab { get; set; }
    }
}
