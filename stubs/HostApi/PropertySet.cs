// Stand-in for the CAD host's API: one named set of document properties.
namespace Inventor
{
    public interface PropertySet : System.Collections.IEnumerable
    {
        string Name { get; }
        string InternalName { get; }
        int Count { get; }
        Property get_ItemByPropId(int PropId);
        Property Add(object PropValue, string Name = "", object PropId = null);
        string DisplayName { get; }
        [System.Runtime.CompilerServices.IndexerName("Item")] Property this[object Index] { get; }
    }
}
