// Stand-in for the CAD host's API: a work plane of a component as seen in the assembly that places it.
namespace Inventor
{
    public interface WorkPlaneProxy : WorkPlane
    {
        ComponentOccurrence ContainingOccurrence { get; }
        WorkPlane NativeObject { get; }
    }
}
