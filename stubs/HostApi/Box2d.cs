// Stand-in for the CAD host's API: a 2D box given by its corners.
namespace Inventor
{
    public interface Box2d
    {
        Point2d MinPoint { get; }
        Point2d MaxPoint { get; }
    }
}
