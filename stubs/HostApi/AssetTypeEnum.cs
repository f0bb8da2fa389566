// Stand-in for the CAD host's API: the asset type values that the callers name.
namespace Inventor
{
    public enum AssetTypeEnum
    {
        kAssetTypeMaterial,
        kAssetTypeAppearance,
    }
}
