// Stand-in for the CAD host's API: a assembly joint object, with the members that the callers read.
namespace Inventor
{
    public interface AssemblyJoint
    {
        string Name { get; }
    }
}
