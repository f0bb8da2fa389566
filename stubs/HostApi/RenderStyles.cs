// Stand-in for the CAD host's API: a collection of render styles, with the members that the callers read.
namespace Inventor
{
    public interface RenderStyles : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
