// Stand-in for the CAD host's API: a collection of feature control frames, with the members that the callers read.
namespace Inventor
{
    public interface FeatureControlFrames : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
