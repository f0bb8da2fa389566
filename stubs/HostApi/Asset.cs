// Stand-in for the CAD host's API: a collection of asset, with the members that the callers read.
namespace Inventor
{
    public interface Asset : System.Collections.IEnumerable
    {
        string Name { get; }
        string DisplayName { get; }
        object Parent { get; }
        ObjectTypeEnum Type { get; }
        AssetTypeEnum AssetType { get; }
        AssetLocalTypeEnum LocalType { get; }
        bool HasTexture { get; }
        bool IsReadOnly { get; }
        string CategoryName { get; }
        string Description { get; }
        bool IsUsed { get; }
        Asset CopyTo(object Target, bool ReplaceExisting = false);
        [System.Runtime.CompilerServices.IndexerName("Item")] AssetValue this[object Index] { get; }
        int Count { get; }
    }
}
