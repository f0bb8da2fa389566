// Stand-in for the CAD host's API: a collection of materials, with the members that the callers read.
namespace Inventor
{
    public interface Materials : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
