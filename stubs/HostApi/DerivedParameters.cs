// Stand-in for the CAD host's API: the parameters of a derived parameter table.
namespace Inventor
{
    public interface DerivedParameters : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
