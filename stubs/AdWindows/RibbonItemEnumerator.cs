// Stand-in for the ribbon control library: walks a panel's items, into rows and groups.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Windows
{
    public class RibbonItemEnumerator : IEnumerable<RibbonItem>
    {
        private readonly IEnumerable<RibbonItem> m_items;

        public RibbonItemEnumerator(IEnumerable<RibbonItem> items)
        {
            m_items = items;
        }

        public IEnumerator<RibbonItem> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
