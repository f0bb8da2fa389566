// Stand-in for the CAD host's API: the curve type values that the callers name.
namespace Inventor
{
    public enum CurveTypeEnum
    {
    }
}
