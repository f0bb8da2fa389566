// Stand-in for the CAD host's API: the display mode values that the callers name.
namespace Inventor
{
    public enum DisplayModeEnum
    {
    }
}
