// Stand-in for the CAD host's API: the dimension display type values that the callers name.
namespace Inventor
{
    public enum DimensionDisplayTypeEnum
    {
    }
}
