// Stand-in for the CAD host's API: makes transient bodies.
namespace Inventor
{
    public interface TransientBRep
    {
        SurfaceBody Copy(object Body);
    }
}
