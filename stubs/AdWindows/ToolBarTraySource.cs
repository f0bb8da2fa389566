// Stand-in for the ribbon control library: the toolbars of a toolbar tray, and where the tray sits.
using System.Collections.ObjectModel;

namespace Autodesk.Windows.ToolBars
{
    public class ToolBarTraySource
    {
        public ToolBarTraySource(ToolBarTrayLocation location, int band)
        {
            Location = location;
            Band = band;
        }

        public ToolBarTrayLocation Location { get; }

        public int Band { get; }

        public ToolBarTrayTheme Theme { get; } = new ToolBarTrayTheme();

        public ObservableCollection<ToolBarSource> Items { get; } = new ObservableCollection<ToolBarSource>();
    }
}
