// Stand-in for the CAD host's API: a surface body object, with the members that the callers read.
namespace Inventor
{
    public interface SurfaceBody
    {
        Asset Appearance { get; set; }
        string Name { get; }
        Faces Faces { get; }
        ObjectTypeEnum Type { get; }
        bool IsSolid { get; }
        bool Visible { get; }
    }
}
