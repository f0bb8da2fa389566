// Stand-in for the CAD host's API: a collection of drawing sketches, with the members that the callers read.
namespace Inventor
{
    public interface DrawingSketches : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
