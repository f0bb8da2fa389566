// Stand-in for the CAD host's API: a collection of shrinkwrap components, with the members that the callers read.
namespace Inventor
{
    public interface ShrinkwrapComponents : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
