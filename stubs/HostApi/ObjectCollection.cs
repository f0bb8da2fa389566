// Stand-in for the CAD host's API: a collection of host objects (handed on, no member is called).
namespace Inventor
{
    public interface ObjectCollection : System.Collections.IEnumerable
    {
        void Add(object Item);
        int Count { get; }
    }
}
