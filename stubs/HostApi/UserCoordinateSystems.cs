// Stand-in for the CAD host's API: the user coordinate systems of a part or assembly, by name (an unknown name throws).
namespace Inventor
{
    public interface UserCoordinateSystems : System.Collections.IEnumerable
    {
        UserCoordinateSystem this[object Index] { get; }
    }
}
