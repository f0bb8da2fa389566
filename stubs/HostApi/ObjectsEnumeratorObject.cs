// Stand-in for the CAD host's API: a list of objects, one-based.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public class ObjectsEnumeratorObject : ObjectsEnumerator
    {
        private readonly List<object> m_items;

        public ObjectsEnumeratorObject(IEnumerable<object> items)
        {
            m_items = new List<object>(items);
        }

        public int Count => m_items.Count;

        public object this[int Index] => m_items[Index - 1];

        public IEnumerator GetEnumerator() => m_items.GetEnumerator();
    }
}
