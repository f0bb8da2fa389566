// Stand-in for the CAD host's API: a mesh vertex object, with the members that the callers read.
namespace Inventor
{
    public interface MeshVertex
    {
        ObjectTypeEnum Type { get; }
    }
}
