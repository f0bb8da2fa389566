// Stand-in for the CAD host's API: a ribbon's tabs, by internal name (an unknown name throws ArgumentException).
namespace Inventor
{
    public interface RibbonTabs : System.Collections.IEnumerable
    {
        int Count { get; }
        RibbonTab this[object Index] { get; }
    }
}
