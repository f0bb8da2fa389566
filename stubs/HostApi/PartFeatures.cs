// Stand-in for the CAD host's API: a collection of part features, with the members that the callers read.
namespace Inventor
{
    public interface PartFeatures : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
