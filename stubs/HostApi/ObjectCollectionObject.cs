// Stand-in for the CAD host's API: a collection of host objects, in order.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public class ObjectCollectionObject : ObjectCollection
    {
        private readonly List<object> m_items = new List<object>();

        public void Add(object Entity) => m_items.Add(Entity);
        public int Count => m_items.Count;
        public IEnumerator GetEnumerator() => m_items.GetEnumerator();
    }
}
