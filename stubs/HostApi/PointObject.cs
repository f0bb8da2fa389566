// Stand-in for the CAD host's API: a point made here, plain values.
namespace Inventor
{
    public class PointObject : Point
    {
        public PointObject(double x, double y, double z)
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
