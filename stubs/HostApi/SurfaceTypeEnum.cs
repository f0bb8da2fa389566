// Stand-in for the CAD host's API: the surface type values that the callers name.
namespace Inventor
{
    public enum SurfaceTypeEnum
    {
    }
}
