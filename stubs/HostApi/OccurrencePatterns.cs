// Stand-in for the CAD host's API: a collection of occurrence patterns, with the members that the callers read.
namespace Inventor
{
    public interface OccurrencePatterns : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
