// Stand-in for the CAD host's API: the parts list level values that the callers name.
namespace Inventor
{
    public enum PartsListLevelEnum
    {
    }
}
