/*
 * Contract for objects that expose SearchableContent for search filters to examine.
 */
namespace Autodesk.UIModel
{
    public interface ISearchContentProvider
    {
        SearchableContent SearchContent { get; }
    }
}
