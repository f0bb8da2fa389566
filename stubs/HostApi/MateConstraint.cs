// Stand-in for the CAD host's API: a mate constraint of an assembly.
namespace Inventor
{
    public interface MateConstraint
    {
        Parameter Offset { get; }
    }
}
