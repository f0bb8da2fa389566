// Stand-in for the CAD host's API: a collection of child blocks, with the members that the callers read.
namespace Inventor
{
    public interface ChildBlocks : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
