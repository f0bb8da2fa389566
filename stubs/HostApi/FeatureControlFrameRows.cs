// Stand-in for the CAD host's API: a collection of feature control frame rows, with the members that the callers read.
namespace Inventor
{
    public interface FeatureControlFrameRows : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
