// Stand-in for the CAD host's API: a collection of reference parameters, with the members that the callers read.
namespace Inventor
{
    public interface ReferenceParameters : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
