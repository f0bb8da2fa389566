// Stand-in for the CAD host's API: a collection of drawing standard styles, with the members that the callers read.
namespace Inventor
{
    public interface DrawingStandardStyles : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
