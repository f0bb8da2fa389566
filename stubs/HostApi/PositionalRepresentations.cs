// Stand-in for the CAD host's API: a collection of positional representations, with the members that the callers read.
namespace Inventor
{
    public interface PositionalRepresentations : System.Collections.IEnumerable
    {
        PositionalRepresentation Add(string Name = "");
        [System.Runtime.CompilerServices.IndexerName("Item")] PositionalRepresentation this[string Name] { get; }
        int Count { get; }
    }
}
