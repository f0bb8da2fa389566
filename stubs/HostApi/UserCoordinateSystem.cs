// Stand-in for the CAD host's API: a user coordinate system, its transformation in database units.
namespace Inventor
{
    public interface UserCoordinateSystem
    {
        Matrix Transformation { get; }
    }
}
