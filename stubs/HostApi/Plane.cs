// Stand-in for the CAD host's API: a plane object, with the members that the callers read.
namespace Inventor
{
    public interface Plane
    {
        Point RootPoint { get; }
        UnitVector Normal { get; }
    }
}
