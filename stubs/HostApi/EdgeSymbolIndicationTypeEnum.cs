// Stand-in for the CAD host's API: the edge symbol indication type values that the callers name.
namespace Inventor
{
    public enum EdgeSymbolIndicationTypeEnum
    {
    }
}
