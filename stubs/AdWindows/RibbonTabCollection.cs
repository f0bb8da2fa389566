// Stand-in for the ribbon control library: the tabs of a ribbon, in order.
using System.Collections.ObjectModel;

namespace Autodesk.Windows
{
    public class RibbonTabCollection : ObservableCollection<RibbonTab>
    {
    }
}
