// Stand-in for the CAD host's API: a list of assembly constraints.
namespace Inventor
{
    public interface AssemblyConstraintsEnumerator : System.Collections.IEnumerable
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("Item")] AssemblyConstraint this[int Index] { get; }
    }
}
