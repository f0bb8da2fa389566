// Stand-in for the CAD host's API: a collection of component occurrences enumerator, with the members that the callers read.
namespace Inventor
{
    public interface ComponentOccurrencesEnumerator : System.Collections.IEnumerable
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("Item")] ComponentOccurrence this[int Index] { get; }
    }
}
