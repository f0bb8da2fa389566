// Stand-in for the CAD host's API: the work points of a part or assembly made here.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public class WorkPointsObject : WorkPoints
    {
        private readonly List<WorkPoint> m_points = new List<WorkPoint>();

        public WorkPoint Add(string name, Point point)
        {
            var workPoint = new WorkPointObject(name, point);
            m_points.Add(workPoint);
            return workPoint;
        }

        public IEnumerator GetEnumerator() => m_points.GetEnumerator();
    }
}
