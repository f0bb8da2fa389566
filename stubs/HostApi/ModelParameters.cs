// Stand-in for the CAD host's API: a collection of model parameters, with the members that the callers read.
namespace Inventor
{
    public interface ModelParameters : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
