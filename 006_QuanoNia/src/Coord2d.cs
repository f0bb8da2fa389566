namespace QuanoNia
{
    /// <summary>
    /// A point of the cap's plane. Equal coordinates are the same vertex (VertexData keys on it).
    /// </summary>
    internal class Coord2d
    {
        public double x;
        public double y;

        public Coord2d(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public override bool Equals(object obj)
        {
            return obj is Coord2d other && x == other.x && y == other.y;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() * 31);
        }
    }
}
