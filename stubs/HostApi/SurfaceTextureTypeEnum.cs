// Stand-in for the CAD host's API: the surface texture type values that the callers name.
namespace Inventor
{
    public enum SurfaceTextureTypeEnum
    {
    }
}
