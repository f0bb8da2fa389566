// Stand-in for the CAD host's API: a collection of model datum targets, with the members that the callers read.
namespace Inventor
{
    public interface ModelDatumTargets : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
