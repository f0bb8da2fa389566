// Stand-in for the ribbon control library: what the application menu shows: its items and the open documents.
using System.Collections.ObjectModel;

namespace Autodesk.Windows
{
    public class MenuContent
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();

        public RibbonItemCollection RecentDocuments { get; } = new RibbonItemCollection();

        public ObservableCollection<object> OpenDocuments { get; } = new ObservableCollection<object>();
    }
}
