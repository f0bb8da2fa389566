// Stand-in for the CAD host's API: a vector made by the transient geometry.
namespace Inventor
{
    public class VectorObject : Vector
    {
        public VectorObject(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }
}
