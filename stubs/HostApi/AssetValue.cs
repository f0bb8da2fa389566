// Stand-in for the CAD host's API: a asset value object, with the members that the callers read.
namespace Inventor
{
    public interface AssetValue
    {
    }
}
