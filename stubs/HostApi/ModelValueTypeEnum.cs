// Stand-in for the CAD host's API: the model value type values that the callers name.
namespace Inventor
{
    public enum ModelValueTypeEnum
    {
    }
}
