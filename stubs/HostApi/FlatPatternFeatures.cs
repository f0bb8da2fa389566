// Stand-in for the CAD host's API: a collection of flat pattern features, with the members that the callers read.
namespace Inventor
{
    public interface FlatPatternFeatures : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
