// Stand-in for the CAD host's API: a work surface object, with the members that the callers read.
namespace Inventor
{
    public interface WorkSurface
    {
        SurfaceBody _SurfaceBody { get; }
    }
}
