// Stand-in for the CAD host's API: a collection of finish parameters, with the members that the callers read.
namespace Inventor
{
    public interface FinishParameters : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
