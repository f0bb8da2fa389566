// Stand-in for the CAD host's API: the paths of a design project.
namespace Inventor
{
    public interface ProjectPaths : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
