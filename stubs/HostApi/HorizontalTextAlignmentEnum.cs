// Stand-in for the CAD host's API: the horizontal text alignment values that the callers name.
namespace Inventor
{
    public enum HorizontalTextAlignmentEnum
    {
    }
}
