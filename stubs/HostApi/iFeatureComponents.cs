// Stand-in for the CAD host's API: a collection of i feature components, with the members that the callers read.
namespace Inventor
{
    public interface iFeatureComponents : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
