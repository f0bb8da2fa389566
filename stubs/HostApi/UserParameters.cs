// Stand-in for the CAD host's API: a collection of user parameters, with the members that the callers read.
namespace Inventor
{
    public interface UserParameters : System.Collections.IEnumerable
    {
        UserParameter AddByValue(string Name, object Value, object UnitsSpecifier);
        UserParameter AddByExpression(string Name, string Expression, object UnitsSpecifier);
        [System.Runtime.CompilerServices.IndexerName("Item")] UserParameter this[object Index] { get; }
        int Count { get; }
    }
}
