// Stand-in for the CAD host's API: the arrowhead of a dimension.
namespace Inventor
{
    public enum ArrowheadTypeEnum
    {
        kArrowheadClosed,
    }
}
