// Stand-in for the CAD host's API: a unit vector object, with the members that the callers read.
namespace Inventor
{
    public interface UnitVector
    {
        double X { get; }
        double Y { get; }
        double Z { get; }
    }
}
