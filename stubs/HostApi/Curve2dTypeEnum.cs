// Stand-in for the CAD host's API: the curve2d type values that the callers name.
namespace Inventor
{
    public enum Curve2dTypeEnum
    {
    }
}
