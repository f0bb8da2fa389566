// Stand-in for the ribbon control library: the items of a panel, row, button or toolbar, in order.
using System.Collections.ObjectModel;

namespace Autodesk.Windows
{
    public class RibbonItemCollection : ObservableCollection<RibbonItem>
    {
        /// <summary>Holds clones of the other collection's items, in their order.</summary>
        public void CopyFrom(RibbonItemCollection other)
        {
            Clear();
            foreach (RibbonItem item in other)
            {
                Add(item.Clone());
            }
        }
    }
}
