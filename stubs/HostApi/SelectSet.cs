// Stand-in for the CAD host's API: the objects selected in a document, one-based.
namespace Inventor
{
    public interface SelectSet : System.Collections.IEnumerable
    {
        void Clear();
        void Select(object Entity);
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("Item")] object this[int Index] { get; }
        void SelectMultiple(ObjectCollection Entities);
        void Remove(object Entity);
    }
}
