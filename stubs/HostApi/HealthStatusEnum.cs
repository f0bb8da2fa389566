// Stand-in for the CAD host's API: the health status values that the callers name.
namespace Inventor
{
    public enum HealthStatusEnum
    {
        kUpToDateHealth,
        kInconsistentHealth,
        kInErrorHealth,
        kDeletedHealth,
    }
}
