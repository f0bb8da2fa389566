// Stand-in for the CAD host's API: a line of a sketch.
namespace Inventor
{
    public interface SketchLine
    {
        object Parent { get; }
    }
}
