// Stand-in for the CAD host's API: the stagger type values that the callers name.
namespace Inventor
{
    public enum StaggerTypeEnum
    {
    }
}
