// Stand-in for the CAD host's API: a collection of drawing dimensions, with the members that the callers read.
namespace Inventor
{
    public interface DrawingDimensions : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
