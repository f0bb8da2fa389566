// Stand-in for the CAD host's API: a collection of drawing welding symbol definitions, with the members that the callers read.
namespace Inventor
{
    public interface DrawingWeldingSymbolDefinitions : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
