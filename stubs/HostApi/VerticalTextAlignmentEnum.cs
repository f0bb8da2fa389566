// Stand-in for the CAD host's API: the vertical text alignment values that the callers name.
namespace Inventor
{
    public enum VerticalTextAlignmentEnum
    {
    }
}
