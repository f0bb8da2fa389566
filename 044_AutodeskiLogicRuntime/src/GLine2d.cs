/*
 * Finds the point on a 2D segment nearest to a given point by projecting onto the start-to-end
 * vector and clamping to the ends, reporting the squared distance too. Length and squared length
 * are computed on first read and cached.
 */
namespace Autodesk.iLogic.Runtime
{
    /// <summary>A line segment between two points</summary>
    public class GLine2d : IGCurve2d
    {
        private GPoint2d m_startPoint;
        private GPoint2d m_endPoint;
        private GVector2d m_delta;
        private double m_length;
        private double m_lengthSquared;

        /// <summary>Create the curve between two points</summary>
        /// <param name="a">first point</param>
        /// <param name="b">second point</param>
        public GLine2d(GPoint2d a, GPoint2d b)
        {
            m_startPoint = a;
            m_endPoint = b;
            m_delta = b - a;
            // A negative value marks the cache as not yet filled; the points have no setters, so a
            // cached value stays valid.
            m_length = -1.0;
            m_lengthSquared = -1.0;
        }

        public GPoint2d StartPoint
        {
            get { return m_startPoint; }
        }

        public GPoint2d EndPoint
        {
            get { return m_endPoint; }
        }

        public double Length
        {
            get
            {
                if (m_length < 0.0)
                {
                    m_length = m_delta.Length;
                }
                return m_length;
            }
        }

        public double LengthSquared
        {
            get
            {
                if (m_lengthSquared < 0.0)
                {
                    m_lengthSquared = m_delta.LengthSquared;
                }
                return m_lengthSquared;
            }
        }

        public GVector2d Delta
        {
            get { return m_delta; }
        }

        public GPoint2d GetClosePoint(GPoint2d otherPoint, out double distanceSquared)
        {
            GVector2d wp = otherPoint - m_startPoint;
            // p is the projection scaled by the segment's squared length, so p / LengthSquared
            // gives the position along the segment from 0 to 1.
            double p = m_delta.Dot(wp);
            // A zero-length segment gives p = 0 and lands here, so the later division never sees a
            // zero LengthSquared.
            if (p <= 0.0)
            {
                // we're closest to the start point
                distanceSquared = wp.LengthSquared;
                return m_startPoint;
            }
            else if (p >= LengthSquared)
            {
                // we're closest to the end point
                distanceSquared = otherPoint.DistanceToSquared(m_endPoint);
                return m_endPoint;
            }
            else
            {
                // we're closest to some location along the segment
                double fraction = p / LengthSquared;
                // Example: start (0,0), end (4,0), point (1,3): p = 4, LengthSquared = 16,
                // fraction 0.25, pt (1,0), distanceSquared 9.
                var pt = new GPoint2d((1.0-fraction) * m_startPoint.X + fraction * m_endPoint.X,
                                      (1.0-fraction) * m_startPoint.Y + fraction * m_endPoint.Y);
                distanceSquared = otherPoint.DistanceToSquared(pt);
                return pt;
            }
        }
    }
}
