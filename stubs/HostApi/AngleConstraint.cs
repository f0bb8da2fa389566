// Stand-in for the CAD host's API: an angle constraint of an assembly.
namespace Inventor
{
    public interface AngleConstraint
    {
        Parameter Angle { get; }
    }
}
