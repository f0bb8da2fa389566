// Stand-in for the CAD host's API: a collection of leader notes, with the members that the callers read.
namespace Inventor
{
    public interface LeaderNotes : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
