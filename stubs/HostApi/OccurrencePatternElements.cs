// Stand-in for the CAD host's API: the elements of a component pattern, one-based.
namespace Inventor
{
    public interface OccurrencePatternElements : System.Collections.IEnumerable
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("Item")] OccurrencePatternElement this[int Index] { get; }
    }
}
