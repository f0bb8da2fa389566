// Stand-in for the CAD host's API: a collection of documents enumerator, with the members that the callers read.
namespace Inventor
{
    public interface DocumentsEnumerator : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
