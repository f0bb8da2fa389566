// Stand-in for the CAD host's API: the projection type values that the callers name.
namespace Inventor
{
    public enum ProjectionTypeEnum
    {
    }
}
