// Stand-in for the CAD host's API: a collection of work axes, with the members that the callers read.
namespace Inventor
{
    public interface WorkAxes : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
