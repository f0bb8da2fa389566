// Stand-in for the CAD host's API: a document's user parameters, added by value with units.
namespace Inventor
{
    using System.Runtime.CompilerServices;

    public interface UserParameters : System.Collections.IEnumerable
    {
        int Count { get; }

        [IndexerName("Item")]
        UserParameter this[object Index] { get; }

        UserParameter AddByValue(string Name, object Value, object UnitsSpecifier);
        UserParameter AddByExpression(string Name, string Expression, object UnitsSpecifier);
    }
}
