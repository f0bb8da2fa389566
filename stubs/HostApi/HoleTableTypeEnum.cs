// Stand-in for the CAD host's API: the hole table type values that the callers name.
namespace Inventor
{
    public enum HoleTableTypeEnum
    {
    }
}
