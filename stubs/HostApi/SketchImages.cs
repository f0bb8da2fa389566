// Stand-in for the CAD host's API: the images of a sketch.
namespace Inventor
{
    public interface SketchImages : System.Collections.IEnumerable
    {
    }
}
