// Stand-in for the CAD host's API: a color asset value object, with the members that the callers read.
namespace Inventor
{
    public interface ColorAssetValue
    {
        string DisplayName { get; }
        Color Value { get; set; }
    }
}
