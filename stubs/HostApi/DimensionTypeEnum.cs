// Stand-in for the CAD host's API: the dimension type values that the callers name.
namespace Inventor
{
    public enum DimensionTypeEnum
    {
        kLinearDimension,
        kLinearForeshortened,
        kArcLengthForeshortenedDimension,
    }
}
