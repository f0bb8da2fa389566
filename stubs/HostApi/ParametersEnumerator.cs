// Stand-in for the CAD host's API: a list of parameters, one-based.
namespace Inventor
{
    public interface ParametersEnumerator : System.Collections.IEnumerable
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("Item")] Parameter this[int Index] { get; }
    }
}
