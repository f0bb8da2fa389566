// Stand-in for the CAD host's API: a document's property sets.
namespace Inventor
{
    public interface PropertySets : System.Collections.IEnumerable
    {
        int Count { get; }
        PropertySet this[object Index] { get; }
        bool PropertySetExists(string PropertySetName, out object PropertySet);
    }
}
