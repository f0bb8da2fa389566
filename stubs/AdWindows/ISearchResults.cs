// Stand-in for the ribbon control library: what a search hands its results to.
namespace Autodesk.Internal.Windows
{
    public interface ISearchResults
    {
    }
}
