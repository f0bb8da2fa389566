using System;

namespace QuanoNia
{
    /// <summary>
    /// A value key of the set of distinct input points: equal when x and y are.
    /// </summary>
    internal struct UniqueCoord2d : IEquatable<UniqueCoord2d>
    {
        public double x;
        public double y;

        public UniqueCoord2d(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public bool Equals(UniqueCoord2d other)
        {
            return x == other.x && y == other.y;
        }

        public override bool Equals(object obj)
        {
            return obj is UniqueCoord2d other && Equals(other);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() * 31);
        }
    }
}
