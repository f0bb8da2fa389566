// Stand-in for the CAD host's API: a collection of client views, with the members that the callers read.
namespace Inventor
{
    public interface ClientViews : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
