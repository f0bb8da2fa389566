// Stand-in for the CAD host's API: components imported from other formats (one-based).
namespace Inventor
{
    public interface ImportedComponents : System.Collections.IEnumerable
    {
        int Count { get; }
        ImportedComponent this[object Index] { get; }
    }
}
