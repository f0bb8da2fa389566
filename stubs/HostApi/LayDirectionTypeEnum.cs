// Stand-in for the CAD host's API: the lay direction type values that the callers name.
namespace Inventor
{
    public enum LayDirectionTypeEnum
    {
    }
}
