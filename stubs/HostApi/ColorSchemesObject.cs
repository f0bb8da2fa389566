// Stand-in for the CAD host's API: the host's frame is light (the light theme is active).
namespace Inventor
{
    public class ColorSchemesObject : ColorSchemes
    {
        public ApplicationFrameColorTypeEnum ApplicationFrameColor { get; set; } = ApplicationFrameColorTypeEnum.kLightApplicationFrameColor;
        public IconsColorTypeEnum IconsColor { get; set; } = IconsColorTypeEnum.kIconsColorTypeCobalt;
    }
}
