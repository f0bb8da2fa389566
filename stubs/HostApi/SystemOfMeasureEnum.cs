// Stand-in for the CAD host's API: the systems of measure that templates are made for.
namespace Inventor
{
    public enum SystemOfMeasureEnum
    {
        kDefaultSystemOfMeasure = 0,
        kEnglishSystemOfMeasure = 1,
        kMetricSystemOfMeasure = 2,
        kInternationalSystemOfMeasure = kMetricSystemOfMeasure,
    }
}
