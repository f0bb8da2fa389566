// Stand-in for the CAD host's API: the dimension text alignment values that the callers name.
namespace Inventor
{
    public enum DimensionTextAlignmentEnum
    {
    }
}
