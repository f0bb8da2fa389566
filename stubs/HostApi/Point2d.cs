// Stand-in for the CAD host's API: a point in a sketch plane.
namespace Inventor
{
    public interface Point2d
    {
        double X { get; }
        double Y { get; }
    }
}
