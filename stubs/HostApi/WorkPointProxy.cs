// Stand-in for the CAD host's API: a work point of a component, seen in the assembly's space.
namespace Inventor
{
    public interface WorkPointProxy : WorkPoint
    {
    }
}
