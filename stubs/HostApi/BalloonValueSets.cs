// Stand-in for the CAD host's API: a collection of balloon value sets, with the members that the callers read.
namespace Inventor
{
    public interface BalloonValueSets : System.Collections.IEnumerable
    {
        [System.Runtime.CompilerServices.IndexerName("Item")] BalloonValueSet this[int Index] { get; }
        int Count { get; }
    }
}
