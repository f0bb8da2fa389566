/*
 * A filter judges SearchableContent as matched, not matched, or not applicable, which has value 0.
 */
namespace Autodesk.UIModel
{
    public enum SearchResult
    {
        eNotApplicable = 0,
        eMatched = 1,
        eNotMatched = 2,
    };

    public interface ISearchFilter
    {
        SearchResult Qualify(SearchableContent searchContent);
    }
}
