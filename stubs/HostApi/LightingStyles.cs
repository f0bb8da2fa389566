// Stand-in for the CAD host's API: a collection of lighting styles, with the members that the callers read.
namespace Inventor
{
    public interface LightingStyles : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
