// Stand-in for the CAD host's API: a body of a part (the stand-in keeps its name, no geometry).
namespace Inventor
{
    public interface SurfaceBody
    {
        string Name { get; }
        Asset Appearance { get; set; }
        Faces Faces { get; }
        ObjectTypeEnum Type { get; }
        bool IsSolid { get; }
        bool Visible { get; }
        Edges Edges { get; }
    }
}
