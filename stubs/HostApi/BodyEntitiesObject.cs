// Stand-in for the CAD host's API: the faces or the edges of a body, one-based.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public class BodyEntitiesObject : Faces, Edges
    {
        internal readonly List<BodyEntityObject> Items = new List<BodyEntityObject>();

        public int Count => Items.Count;
        [System.Runtime.CompilerServices.IndexerName("Item")]
        public object this[int Index] => Items[Index - 1];
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }
}
