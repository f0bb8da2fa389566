// Stand-in for the CAD host's API: a collection of bend notes, with the members that the callers read.
namespace Inventor
{
    public interface BendNotes : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
