// Stand-in for the ribbon control library: the items of a panel, row, button or toolbar, in order.
using System.Collections.ObjectModel;

namespace Autodesk.Windows
{
    public class RibbonItemCollection : Collection<RibbonItem>
    {
    }
}
