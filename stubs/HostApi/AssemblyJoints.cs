// Stand-in for the CAD host's API: a collection of assembly joints, with the members that the callers read.
namespace Inventor
{
    public interface AssemblyJoints : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
