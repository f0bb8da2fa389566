// Stand-in for the CAD host's API: a collection of faces, with the members that the callers read.
namespace Inventor
{
    public interface Faces : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
