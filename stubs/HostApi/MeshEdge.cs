// Stand-in for the CAD host's API: a mesh edge object, with the members that the callers read.
namespace Inventor
{
    public interface MeshEdge
    {
        ObjectTypeEnum Type { get; }
        CurveTypeEnum GeometryType { get; }
    }
}
