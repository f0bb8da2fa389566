// Stand-in for the CAD host's API: a collection of parameter tables, with the members that the callers read.
namespace Inventor
{
    public interface ParameterTables : System.Collections.IEnumerable
    {
        [System.Runtime.CompilerServices.IndexerName("Item")] ParameterTable this[int Index] { get; }
        int Count { get; }
    }
}
