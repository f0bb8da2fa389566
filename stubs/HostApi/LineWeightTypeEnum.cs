// Stand-in for the CAD host's API: the line weight type values that the callers name.
namespace Inventor
{
    public enum LineWeightTypeEnum
    {
    }
}
