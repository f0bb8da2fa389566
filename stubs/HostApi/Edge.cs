// Stand-in for the CAD host's API: an edge of a body (no geometry: the stand-in knows its body and its attribute sets).
namespace Inventor
{
    public interface Edge
    {
        ObjectTypeEnum Type { get; }
        SurfaceBody Parent { get; }
        AttributeSets AttributeSets { get; }
    }
}
