// Stand-in for the CAD host's API: a string asset value object, with the members that the callers read.
namespace Inventor
{
    public interface StringAssetValue
    {
        string Value { get; }
    }
}
