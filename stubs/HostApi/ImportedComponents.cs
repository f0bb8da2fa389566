// Stand-in for the CAD host's API: a collection of imported components, with the members that the callers read.
namespace Inventor
{
    public interface ImportedComponents : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
