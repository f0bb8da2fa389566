// Stand-in for the CAD host's API: a collection of assembly constraints, with the members that the callers read.
namespace Inventor
{
    public interface AssemblyConstraints : System.Collections.IEnumerable
    {
        int Count { get; }
        FlushConstraint AddFlushConstraint(object EntityOne, object EntityTwo, object Offset, object BiasPointOne = null, object BiasPointTwo = null);
    }
}
