// Stand-in for the CAD host's API: a collection of design view representations, with the members that the callers read.
namespace Inventor
{
    public interface DesignViewRepresentations : System.Collections.IEnumerable
    {
        DesignViewRepresentation Add(string Name = "", bool Private = false);
        [System.Runtime.CompilerServices.IndexerName("Item")] DesignViewRepresentation this[string Name] { get; }
        int Count { get; }
    }
}
