namespace Autodesk.Inventor.UIModel.Browser
{
    /// <summary>
    /// Zero means no search is active. The other states track one search run from start to
    /// completion or cancellation.
    /// </summary>
    public enum SearchStatus
    {
        NoSearch = 0,
        Searching = 1,
        SearchCompleted = 2,
        SearchCanceled = 3,
        // The names the browser's root uses for the end of a search.
        Found = SearchCompleted,
        Cancelled = SearchCanceled
    }
}
