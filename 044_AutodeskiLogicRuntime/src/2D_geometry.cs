using System;
using System.Collections.Generic;
using Inventor;

namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// Mutable value type. Equality is an exact floating-point comparison with no tolerance.
    /// </summary>
    public struct GPoint2d
    {
        public double X;
        public double Y;

        public GPoint2d(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        public GPoint2d(Point2d p)
        {
            this.X = p.X;
            this.Y = p.Y;
        }

        /// <summary>index the coordinates 0=X, 1=Y</summary>
        public double this[int i]
        {
            get
            {
                // Any index other than 0 is taken as Y. There is no range check.
                return i == 0 ? X : Y;
            }
            set
            {
                if (i == 0)
                    this.X = value;
                else
                    this.Y = value;
            }
        }

        public static bool operator== (GPoint2d a, GPoint2d b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator!= (GPoint2d a, GPoint2d b)
        {
            return a.X != b.X || a.Y != b.Y;
        }

        public override bool Equals(Object other)
        {
            return (other is GPoint2d) && this.Equals((GPoint2d)other);
        }

        private bool Equals(GPoint2d other)
        {
            return this.X == other.X && this.Y == other.Y;
        }

        public override int GetHashCode()
        {
            // Equal points give equal sums, so this is consistent with Equals. Mirrored points
            // such as (1,2) and (2,1) share a hash.
            return (X + Y).GetHashCode();
        }

        public double DistanceTo(GPoint2d point)
        {
            return Math.Sqrt((point.X - X)*(point.X - X) + (point.Y - Y)*(point.Y - Y));
        }

        public double DistanceToSquared(GPoint2d point)
        {
            return (point.X - X) * (point.X - X) + (point.Y - Y) * (point.Y - Y);
        }

        public static GPoint2d MidPoint(GPoint2d a, GPoint2d b)
        {
            return new GPoint2d((a.X + b.X)/2.0, (a.Y + b.Y)/2.0);
        }

        public static GVector2d operator- (GPoint2d a, GPoint2d b)
        {
            return new GVector2d(a.X - b.X, a.Y - b.Y);
        }

        public static GPoint2d operator+ (GPoint2d p, GVector2d v)
        {
            return new GPoint2d(p.X + v.X, p.Y + v.Y);
        }

        public static GPoint2d Add(GPoint2d p, GVector2d v)
        {
            return new GPoint2d(p.X + v.X, p.Y + v.Y);
        }

        public static GVector2d Subtract(GPoint2d a, GPoint2d b)
        {
            return new GVector2d(a.X - b.X, a.Y - b.Y);
        }
    }

    /// <summary>
    /// Immutable: the components are readonly, so every operation returns a new vector.
    /// </summary>
    public struct GVector2d
    {
        public readonly double X;
        public readonly double Y;

        /// <summary>Create a vector the given components.</summary>
        /// <param name="x">The x-component of the vector.</param>
        /// <param name="y">The y-component of the vector.</param>
        public GVector2d(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        public double this[int i]
        {
            get
            {
                return i == 0 ? X : Y;
            }
        }

        public static bool operator==(GVector2d a, GVector2d b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator!= (GVector2d a, GVector2d b)
        {
            return a.X != b.X || a.Y != b.Y;
        }

        public override bool Equals(Object other)
        {
            return (other is GVector2d) && this.Equals((GVector2d)other);
        }

        private bool Equals(GVector2d other)
        {
            return this.X == other.X && this.Y == other.Y;
        }

        public override int GetHashCode()
        {
            return (X + Y).GetHashCode();
        }

        public double Length
        {
            get
            {
                return Math.Sqrt(X*X + Y*Y);
            }
        }

        public double LengthSquared
        {
            get
            {
                return X*X + Y*Y;
            }
        }

        public bool IsZero
        {
            get
            {
                return X == 0.0 && Y == 0.0;
            }
        }

        public GVector2d Reverse()
        {
            return new GVector2d(-X, -Y);
        }

        public GVector2d RoundToZero(double eps)
        {
            // Components smaller in magnitude than eps become exactly 0. Example: (1e-12, 3) with
            // eps 1e-9 gives (0, 3).
            return new GVector2d(Math.Abs(X) < eps ? 0.0 : X, Math.Abs(Y) < eps ? 0.0 : Y);
        }

        public double Dot(GVector2d other)
        {
            return X*other.X + Y*other.Y;
        }
    }

    /// <summary>
    /// Assumes MinPoint is not greater than MaxPoint in either axis. Nothing here checks or
    /// reorders the corners.
    /// </summary>
    public struct GBox2d
    {
        public GPoint2d MinPoint;
        public GPoint2d MaxPoint;

        public GBox2d(Box2d box)
        {
            MinPoint = new GPoint2d(box.MinPoint);
            MaxPoint = new GPoint2d(box.MaxPoint);
        }

        public GBox2d(GPoint2d min, GPoint2d max)
        {
            MinPoint = min;
            MaxPoint = max;
        }

        public GBox2d(Point2d center, double width, double height)
        {
            MinPoint.X = center.X - width/2;
            MinPoint.Y = center.Y - height/2;
            MaxPoint.X = center.X + width/2;
            MaxPoint.Y = center.Y + height/2;
        }

        /// <summary>
        /// Corner 0 is MinPoint; any other value is MaxPoint.
        /// </summary>
        public GPoint2d this[int corner]
        {
            get { return corner == 0 ? this.MinPoint : this.MaxPoint; }
            set
            {
                if (corner == 0)
                    this.MinPoint = value;
                else
                    this.MaxPoint = value;
            }
        }

        public static bool operator==(GBox2d a, GBox2d b)
        {
            return a.MinPoint == b.MinPoint && a.MaxPoint == b.MaxPoint;
        }

        public static bool operator != (GBox2d a, GBox2d b)
        {
            return a.MinPoint != b.MinPoint || a.MaxPoint != b.MaxPoint;
        }

        public override bool Equals(Object other)
        {
            return (other is GBox2d) && this.Equals((GBox2d)other);
        }

        private bool Equals(GBox2d other)
        {
            return this.MinPoint == other.MinPoint && this.MaxPoint == other.MaxPoint;
        }

        public override int GetHashCode()
        {
            return (MinPoint.X + MinPoint.Y + MaxPoint.X + MaxPoint.Y).GetHashCode();
        }

        /// <summary>Returns the center point of the bounding box.</summary>
        public GPoint2d Center
        {
            get
            {
                return GPoint2d.MidPoint(MinPoint, MaxPoint);
            }
        }


        /// <summary>Returns the size (i.e., diagonal vector) of the bounding box.</summary>
        public GVector2d Size
        {
            get
            {
                return new GVector2d(MaxPoint.X - MinPoint.X, MaxPoint.Y - MinPoint.Y);
            }
        }

        public double Area
        {
            get { return (MaxPoint.X - MinPoint.X) * (MaxPoint.Y - MinPoint.Y); }
        }

        public double Diagonal
        {
            get { return Size.Length; }
        }

        /// <summary>checks if the point lies strictly inside the bounding box</summary>
        public bool ContainsPointFully(GPoint2d pt)
        {
            // Points on the boundary are not counted as inside.
            return pt.X > this.MinPoint.X && pt.X < this.MaxPoint.X && pt.Y > this.MinPoint.Y && pt.Y < this.MaxPoint.Y;
        }

        /// <summary>Returns the distance between two bounding boxes in a given X or
        /// Y direction. Ie if ax==0, this function returns the distance between these two boxes
        /// in the X direction. A positive value is the gap between the boxes in that axis
        /// direction, whether otherBox falls above or below this one. If the boxes overlap
        /// in that direction, the returned value is minus the amount by which they overlap.</summary>
        public double DistanceInDirection(int ax, GBox2d otherBox)
        {
            // Example on x: this box spans 0..10. Other 12..20 gives 2; other -5..-1 gives 1.
            // Other 8..15 gives above = -2 and below = -15, and the result is -2, the overlap.
            double above = otherBox.MinPoint[ax] - MaxPoint[ax];
            if (above > 0) return above;
            double below = MinPoint[ax] - otherBox.MaxPoint[ax];
            if (below > 0) return below;
            // Both values are 0 or negative here. The larger one is minus the overlap.
            if (below > above)
                return below;
            return above;
        }

        /// <summary>Translates the bounding box vector in the given direction.</summary>
        /// <param name="vector">The translation distances in each axis direction.</param>
        public void TranslateBy(GVector2d vector)
        {
            // This assigns to fields of this struct. Called on a copy, such as one returned by a
            // property, it leaves the original box unchanged.
            MinPoint += vector;
            MaxPoint += vector;
        }

        /// <summary>Expands the bounding box in all directions a specified amount.</summary>
        /// <param name="distance">The amount to expand the bounding box in all directions.</param>
        public void Expand(double distance)
        {
            MinPoint.X -= distance;
            MinPoint.Y -= distance;
            MaxPoint.X += distance;
            MaxPoint.Y += distance;
        }

        /// <summary>Sets one coordinate of the min or max corner</summary>
        /// <param name="side">0 is min, 1 is max</param>
        /// <param name="ax">0 is x, 1 is y</param>
        /// <param name="value">new value</param>
        public void SetValue(int side, int ax, double value)
        {
            // The indexer set writes into the field in place, because MinPoint and MaxPoint are
            // fields rather than properties.
            if (side == 0)
                MinPoint[ax] = value;
            else
                MaxPoint[ax] = value; 
        }
    }

    /// <summary>A polyline between a bunch of points</summary>
    internal class GPolyline2d : IGCurve2d
    {
        /// <summary>
        /// Requires at least two points. The search below indexes neighbours of the nearest vertex.
        /// </summary>
        private List<GPoint2d> m_points;

        public GPolyline2d(int pointsCount, double[] points)
        {
            m_points = new List<GPoint2d>(pointsCount);
            for (int k = 0; k < pointsCount; k++)
            {
                // The points are read as flat x,y pairs, so the array needs at least 2 *
                // pointsCount values. Example: count 2 with {1,2,3,4} gives (1,2) and (3,4).
                m_points.Add(new GPoint2d(points[k * 2], points[k * 2 + 1]));
            }
        }

        public GPoint2d GetClosePoint(GPoint2d otherPoint, out double distanceSquared)
        {
            int minIdx = 0;
            if (m_points.Count == 2)
            {
                // This is just a simple line
                GLine2d line = new GLine2d(m_points[0], m_points[1]);
                return line.GetClosePoint(otherPoint, out distanceSquared);
            }

            // First find min point on polyline
            int idx = 0;
            // Only the two segments next to the nearest vertex are tested, not every segment.
            double minPlaneter = 1e300;
            foreach (GPoint2d point in m_points)
            {
                double d = otherPoint.DistanceToSquared(point);
                if (d < minPlaneter)
                {
                    minPlaneter = d;
                    minIdx = idx;
                }
                idx += 1;
            }

            int nextMinIdx = minIdx + 1;
            int prevStartIdx = minIdx;
            int prevMinIdx = prevStartIdx - 1;
            // At the last vertex, the "next" segment runs back to the previous vertex and the
            // "previous" one is the first segment (0 to 1). At the first vertex, the "previous"
            // one is the last segment.
            if (minIdx == m_points.Count - 1)
            {
                // located on the last point
                nextMinIdx = minIdx - 1;
                prevStartIdx = 0;
                prevMinIdx = 1;
            }
            else if (minIdx == 0)
            {
                // located on the first point
                prevStartIdx = m_points.Count - 1;
                prevMinIdx = prevStartIdx - 1;
            }

            // Check out next segment
            GLine2d nextLine = new GLine2d(m_points[minIdx], m_points[nextMinIdx]);
            GPoint2d closePointInNextSegm = nextLine.GetClosePoint(otherPoint, out distanceSquared);

            // Check out prev segment
            GLine2d prevLine = new GLine2d(m_points[prevStartIdx], m_points[prevMinIdx]);
            double prevDistanceSquared;
            GPoint2d closePointInPrevSegm = prevLine.GetClosePoint(otherPoint, out prevDistanceSquared);

            // On a tie, the point on the next segment is returned.
            if (prevDistanceSquared < distanceSquared)
            {
                distanceSquared = prevDistanceSquared;
                return closePointInPrevSegm;
            }
            else
            {
                return closePointInNextSegm;
            }
        }
    }

}
