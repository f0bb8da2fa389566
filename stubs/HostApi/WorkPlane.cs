// Stand-in for the CAD host's API: a work plane object, with the members that the callers read.
namespace Inventor
{
    public interface WorkPlane
    {
        string Name { get; }
    }
}
