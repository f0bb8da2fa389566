// Stand-in for the CAD host's API: the bitmap resolution type values that the callers name.
namespace Inventor
{
    public enum BitmapResolutionTypeEnum
    {
    }
}
