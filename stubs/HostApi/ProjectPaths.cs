// Stand-in for the CAD host's API: a collection of project paths, with the members that the callers read.
namespace Inventor
{
    public interface ProjectPaths : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
