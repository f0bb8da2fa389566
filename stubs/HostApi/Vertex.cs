// Stand-in for the CAD host's API: a vertex of a body, at a point in database units.
namespace Inventor
{
    public interface Vertex
    {
        Point Point { get; }
        ObjectTypeEnum Type { get; }
        double Tolerance { get; }
        Edges Edges { get; }
        Faces Faces { get; }
    }
}
