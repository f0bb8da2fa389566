// Stand-in for the CAD host's API: a collection of any objects, made by TransientObjects.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public class ObjectCollectionObject : ObjectCollection
    {
        internal readonly List<object> Items = new List<object>();

        public int Count => Items.Count;

        public void Add(object Entity) => Items.Add(Entity);

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }
}
