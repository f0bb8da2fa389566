// Stand-in for the CAD host's API: the constraints of an occurrence.
namespace Inventor
{
    public interface AssemblyConstraintsEnumerator : System.Collections.IEnumerable
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("Item")] AssemblyConstraint this[int Index] { get; }
    }
}
