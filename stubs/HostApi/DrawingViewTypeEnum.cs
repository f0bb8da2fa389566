// Stand-in for the CAD host's API: the drawing view type values that the callers name.
namespace Inventor
{
    public enum DrawingViewTypeEnum
    {
    }
}
