// Stand-in for the CAD host's API: a layer object, with the members that the callers read.
namespace Inventor
{
    public interface Layer
    {
        string Name { get; }
    }
}
