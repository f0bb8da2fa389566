// Stand-in for the CAD host's API: a collection of select set, with the members that the callers read.
namespace Inventor
{
    public interface SelectSet : System.Collections.IEnumerable
    {
        void Clear();
        void Select(object Entity);
        int Count { get; }
    }
}
