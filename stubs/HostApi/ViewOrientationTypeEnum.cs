// Stand-in for the CAD host's API: the standard orientations of a view.
namespace Inventor
{
    public enum ViewOrientationTypeEnum
    {
        kIsoTopRightViewOrientation,
        kFrontViewOrientation,
        kBackViewOrientation,
        kLeftViewOrientation,
        kRightViewOrientation,
        kTopViewOrientation,
        kBottomViewOrientation,
    }
}
