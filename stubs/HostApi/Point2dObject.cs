// Stand-in for the CAD host's API: a point in a view.
namespace Inventor
{
    public class Point2dObject : Point2d
    {
        public Point2dObject(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }
}
