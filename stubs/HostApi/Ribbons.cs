// Stand-in for the CAD host's API: the host's ribbons (one an environment kind).
namespace Inventor
{
    public interface Ribbons : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
