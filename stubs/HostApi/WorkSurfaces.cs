// Stand-in for the CAD host's API: a collection of work surfaces, with the members that the callers read.
namespace Inventor
{
    public interface WorkSurfaces : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
