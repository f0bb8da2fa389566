// Stand-in for the CAD host's API: a named work point of a part or assembly, at a point in database units.
namespace Inventor
{
    public interface WorkPoint
    {
        string Name { get; }
        Point Point { get; }
        ObjectTypeEnum Type { get; }
    }
}
