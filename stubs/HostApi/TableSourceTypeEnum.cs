// Stand-in for the CAD host's API: the table source type values that the callers name.
namespace Inventor
{
    public enum TableSourceTypeEnum
    {
    }
}
