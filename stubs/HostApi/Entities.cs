// Stand-in for the CAD host's API: a collection of entities, with the members that the callers read.
namespace Inventor
{
    public interface Entities : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
