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

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }

        public void ScaleBy(double Scale)
        {
            X *= Scale;
            Y *= Scale;
            Z *= Scale;
        }
    }
}
