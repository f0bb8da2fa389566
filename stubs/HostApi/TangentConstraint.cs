// Stand-in for the CAD host's API: a tangent constraint of an assembly.
namespace Inventor
{
    public interface TangentConstraint
    {
        Parameter Offset { get; }
    }
}
