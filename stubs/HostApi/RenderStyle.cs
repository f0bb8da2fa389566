// Stand-in for the CAD host's API: a render style object, with the members that the callers read.
namespace Inventor
{
    public interface RenderStyle
    {
        string Name { get; }
    }
}
