// Stand-in for the CAD host's API: a collection of chamfer notes, with the members that the callers read.
namespace Inventor
{
    public interface ChamferNotes : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
