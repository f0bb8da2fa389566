// Stand-in for the CAD host's API: the attribute sets of an object (a document); 1-based index or name.
namespace Inventor
{
    using System.Runtime.CompilerServices;

    public interface AttributeSets : System.Collections.IEnumerable
    {
        int Count { get; }
        [IndexerName("ItemByIndex")]
        AttributeSet this[object Index] { get; }
        AttributeSet get_Item(object Index);
        bool get_NameIsUsed(string AttributeSetName);
        AttributeSet Add(string AttributeSetName, bool CopyWithOwner = false);
    }
}
