// Stand-in for the CAD host's API: a edge object, with the members that the callers read.
namespace Inventor
{
    public interface Edge
    {
        ObjectTypeEnum Type { get; }
        CurveTypeEnum CurveType { get; }
        Faces Faces { get; }
        double Tolerance { get; }
        SurfaceBody Parent { get; }
        AttributeSets AttributeSets { get; }
    }
}
