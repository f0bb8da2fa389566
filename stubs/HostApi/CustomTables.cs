// Stand-in for the CAD host's API: a collection of custom tables, with the members that the callers read.
namespace Inventor
{
    public interface CustomTables : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
