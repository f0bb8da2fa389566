// Stand-in for the ribbon control library: what a command search hands its results to.
namespace Autodesk.Internal.Windows
{
    public interface ISearchResults
    {
        string Query { get; }

        bool IsSearchCanceled { get; }

        void Add(SearchResult result);
    }
}
