// Stand-in for the CAD host's API: the colour of the host's application frame.
namespace Inventor
{
    public enum ApplicationFrameColorTypeEnum
    {
        kDarkBlueApplicationFrameColor,
        kLightApplicationFrameColor,
        kDarkUIAppFrameColorType = kDarkBlueApplicationFrameColor,
        kLightUIAppFrameColorType = kLightApplicationFrameColor,
        kApplicationFrameColorThemeDarkBlue = kDarkBlueApplicationFrameColor,
        kDarkApplicationFrameColorTheme = kDarkBlueApplicationFrameColor,
    }
}
