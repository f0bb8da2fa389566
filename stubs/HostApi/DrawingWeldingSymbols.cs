// Stand-in for the CAD host's API: a collection of drawing welding symbols, with the members that the callers read.
namespace Inventor
{
    public interface DrawingWeldingSymbols : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
