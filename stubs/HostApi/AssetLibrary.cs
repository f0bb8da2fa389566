// Stand-in for the CAD host's API: a asset library object, with the members that the callers read.
namespace Inventor
{
    public interface AssetLibrary
    {
        string DisplayName { get; }
        AssetsEnumerator MaterialAssets { get; }
        AssetsEnumerator AppearanceAssets { get; }
    }
}
