// Stand-in for the CAD host's API: the styles library access values that the callers name.
namespace Inventor
{
    public enum StylesLibraryAccessEnum
    {
    }
}
