// Stand-in for the CAD host's API: a list of host objects that a caller fills.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public partial class ObjectCollectionObject : ObjectCollection, IEnumerable
    {
        private readonly List<object> m_items = new List<object>();

        public int Count => m_items.Count;

        public void Add(object Item) => m_items.Add(Item);

        public IEnumerator GetEnumerator() => m_items.GetEnumerator();
    }
}
