// Stand-in for the ribbon control library: walks a panel's items (an enumerator that is also enumerable).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Windows
{
    public class RibbonItemEnumerator : IEnumerator<RibbonItem>, IEnumerable<RibbonItem>
    {
        private readonly List<RibbonItem> m_items;
        private int m_index = -1;

        public RibbonItemEnumerator(IEnumerable<RibbonItem> items)
        {
            m_items = new List<RibbonItem>(items);
        }

        public RibbonItem Current => m_items[m_index];

        object IEnumerator.Current => Current;

        public bool MoveNext()
        {
            return ++m_index < m_items.Count;
        }

        public void Reset()
        {
            m_index = -1;
        }

        public void Dispose()
        {
        }

        public IEnumerator<RibbonItem> GetEnumerator()
        {
            Reset();
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
