// Stand-in for the CAD host's API: a collection of revision clouds, with the members that the callers read.
namespace Inventor
{
    public interface RevisionClouds : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
