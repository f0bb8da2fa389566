// Stand-in for the CAD host's API: a dimension text object, with the members that the callers read.
namespace Inventor
{
    public interface DimensionText
    {
        string Text { get; }
    }
}
