// Stand-in for the CAD host's API: an asset library; the stand-in has no materials or appearances, so it is empty.
namespace Inventor
{
    public class AssetLibraryObject : AssetLibrary
    {
        internal AssetLibraryObject(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; }
        public AssetsEnumerator MaterialAssets => EmptyCollection.Instance;
        public AssetsEnumerator AppearanceAssets => EmptyCollection.Instance;
    }
}
