// Stand-in for the CAD host's API: a point in model space, in database units.
namespace Inventor
{
    public interface Point
    {
        double X { get; }
        double Y { get; }
        double Z { get; }
    }
}
