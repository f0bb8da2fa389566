// Stand-in for the CAD host's API: the page orientation type values that the callers name.
namespace Inventor
{
    public enum PageOrientationTypeEnum
    {
        kLandscapePageOrientation,
    }
}
