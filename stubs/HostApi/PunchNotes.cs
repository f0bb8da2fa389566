// Stand-in for the CAD host's API: a collection of punch notes, with the members that the callers read.
namespace Inventor
{
    public interface PunchNotes : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
