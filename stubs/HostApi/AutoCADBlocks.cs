// Stand-in for the CAD host's API: a collection of auto cadblocks, with the members that the callers read.
namespace Inventor
{
    public interface AutoCADBlocks : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
