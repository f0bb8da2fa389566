// Stand-in for the CAD host's API: a collection of hole thread notes, with the members that the callers read.
namespace Inventor
{
    public interface HoleThreadNotes : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
