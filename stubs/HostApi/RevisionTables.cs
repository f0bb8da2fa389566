// Stand-in for the CAD host's API: a collection of revision tables, with the members that the callers read.
namespace Inventor
{
    public interface RevisionTables : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
