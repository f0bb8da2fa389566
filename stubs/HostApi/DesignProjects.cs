// Stand-in for the CAD host's API: a collection of design projects, with the members that the callers read.
namespace Inventor
{
    public interface DesignProjects : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
