// Stand-in for the CAD host's API: a collection of surface texture symbols, with the members that the callers read.
namespace Inventor
{
    public interface SurfaceTextureSymbols : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
