// Stand-in for the CAD host's API: a collection of drawing views, with the members that the callers read.
namespace Inventor
{
    public interface DrawingViews : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
