// Stand-in for the CAD host's API: a drawing's sketched symbol definitions.
namespace Inventor
{
    public interface SketchedSymbolDefinitions : System.Collections.IEnumerable
    {
    }
}
