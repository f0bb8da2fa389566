// Stand-in for the CAD host's API: a collection of derived parameter tables, with the members that the callers read.
namespace Inventor
{
    public interface DerivedParameterTables : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
