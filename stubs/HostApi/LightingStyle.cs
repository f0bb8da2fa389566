// Stand-in for the CAD host's API: a lighting style object, with the members that the callers read.
namespace Inventor
{
    public interface LightingStyle
    {
        string Name { get; }
    }
}
