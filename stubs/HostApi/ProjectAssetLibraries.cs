// Stand-in for the CAD host's API: a collection of project asset libraries, with the members that the callers read.
namespace Inventor
{
    public interface ProjectAssetLibraries : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
