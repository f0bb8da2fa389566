// Stand-in for the CAD host's API: the view orientation type values that the callers name.
namespace Inventor
{
    public enum ViewOrientationTypeEnum
    {
        kFrontViewOrientation,
        kBackViewOrientation,
        kLeftViewOrientation,
        kRightViewOrientation,
        kTopViewOrientation,
        kBottomViewOrientation,
        kIsoTopRightViewOrientation,
    }
}
