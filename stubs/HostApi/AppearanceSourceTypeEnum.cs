// Stand-in for the CAD host's API: the appearance source type values that the callers name.
namespace Inventor
{
    public enum AppearanceSourceTypeEnum
    {
    }
}
