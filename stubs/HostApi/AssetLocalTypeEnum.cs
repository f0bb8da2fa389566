// Stand-in for the CAD host's API: the asset local type values that the callers name.
namespace Inventor
{
    public enum AssetLocalTypeEnum
    {
    }
}
