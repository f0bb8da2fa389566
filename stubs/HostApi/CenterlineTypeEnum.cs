// Stand-in for the CAD host's API: the centerline type values that the callers name.
namespace Inventor
{
    public enum CenterlineTypeEnum
    {
        kCenterlineType2D,
    }
}
