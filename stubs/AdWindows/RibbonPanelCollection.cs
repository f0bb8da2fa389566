// Stand-in for the ribbon control library: the panels of a tab, in order.
using System.Collections.ObjectModel;

namespace Autodesk.Windows
{
    public class RibbonPanelCollection : ObservableCollection<RibbonPanel>
    {
    }
}
