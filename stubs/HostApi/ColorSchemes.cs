// Stand-in for the CAD host's API: the host's colour schemes.
namespace Inventor
{
    public interface ColorSchemes
    {
        ApplicationFrameColorTypeEnum ApplicationFrameColor { get; }
        IconsColorTypeEnum IconsColor { get; }
    }
}
