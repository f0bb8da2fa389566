// Stand-in for the CAD host's API: a collection of general notes, with the members that the callers read.
namespace Inventor
{
    public interface GeneralNotes : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
