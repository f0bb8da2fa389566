// Stand-in for the CAD host's API: a face object, with the members that the callers read.
namespace Inventor
{
    public interface Face
    {
        Asset Appearance { get; set; }
        string InternalName { get; }
        ObjectTypeEnum Type { get; }
        SurfaceTypeEnum SurfaceType { get; }
        AppearanceSourceTypeEnum AppearanceSourceType { get; }
        Edges Edges { get; }
        Vertices Vertices { get; }
        EdgeLoops EdgeLoops { get; }
        SurfaceBody Parent { get; }
        AttributeSets AttributeSets { get; }
    }
}
