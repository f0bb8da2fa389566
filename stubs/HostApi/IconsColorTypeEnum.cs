// Stand-in for the CAD host's API: the colour of the host's icons.
namespace Inventor
{
    public enum IconsColorTypeEnum
    {
        kIconsColorTypeCobalt,
        kIconsColorTypeYellow,
    }
}
