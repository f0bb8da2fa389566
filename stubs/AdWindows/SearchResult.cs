// Stand-in for the ribbon control library: an item found by the ribbon's command search.
namespace Autodesk.Internal.Windows
{
    public class SearchResult : Autodesk.Windows.RibbonItem
    {
    }
}
