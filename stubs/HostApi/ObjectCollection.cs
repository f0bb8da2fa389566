// Stand-in for the CAD host's API: a collection of host objects (handed on, no member is called).
namespace Inventor
{
    public interface ObjectCollection
    {
        void Add(object Item);
    }
}
