// Stand-in for the CAD host's API: a mesh face object, with the members that the callers read.
namespace Inventor
{
    public interface MeshFace
    {
        ObjectTypeEnum Type { get; }
        SurfaceTypeEnum SurfaceType { get; }
    }
}
