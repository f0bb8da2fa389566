// Stand-in for the CAD host's API: the work planes of a part or assembly: its three origin planes (YZ, XZ, XY), by
// one-based index or name.
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Linq;

    public class WorkPlanesObject : WorkPlanes
    {
        private readonly WorkPlaneObject[] m_planes;

        internal WorkPlanesObject(ComponentDefinition definition)
        {
            m_planes = new[] { "YZ Plane", "XZ Plane", "XY Plane" }.Select(n => new WorkPlaneObject(definition, n)).ToArray();
        }

        public int Count => m_planes.Length;

        public WorkPlane this[object Index] =>
            Index is int i ? m_planes[i - 1] : m_planes.FirstOrDefault(p => p.Name == (string)Index) ?? throw new ArgumentException("No work plane named " + Index);

        public IEnumerator GetEnumerator() => m_planes.GetEnumerator();
    }
}
