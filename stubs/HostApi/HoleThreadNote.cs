// Stand-in for the CAD host's API: a hole thread note object, with the members that the callers read.
namespace Inventor
{
    public interface HoleThreadNote
    {
        DimensionText Text { get; }
    }
}
