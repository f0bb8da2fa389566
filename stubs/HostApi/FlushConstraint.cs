// Stand-in for the CAD host's API: a flush constraint between two planes of an assembly (a record: there is no solver).
namespace Inventor
{
    public interface FlushConstraint : AssemblyConstraint
    {
        Parameter Offset { get; }
    }
}
