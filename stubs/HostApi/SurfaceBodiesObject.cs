// Stand-in for the CAD host's API: the bodies of a part, in memory.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public class SurfaceBodiesObject : SurfaceBodies
    {
        internal readonly List<SurfaceBody> Items = new List<SurfaceBody>();

        public int Count => Items.Count;

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }
}
