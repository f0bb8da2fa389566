// Stand-in for the CAD host's API: the ray tracing quality values that the callers name.
namespace Inventor
{
    public enum RayTracingQualityEnum
    {
    }
}
