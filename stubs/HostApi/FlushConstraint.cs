// Stand-in for the CAD host's API: a flush constraint of an assembly.
namespace Inventor
{
    public interface FlushConstraint
    {
        Parameter Offset { get; }
    }
}
