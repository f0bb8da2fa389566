// Stand-in for the CAD host's API: the centermark type values that the callers name.
namespace Inventor
{
    public enum CentermarkTypeEnum
    {
        kCentermarkType2D,
    }
}
