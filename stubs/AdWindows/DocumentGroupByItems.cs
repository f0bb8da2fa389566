// Stand-in for the ribbon control library: how the application menu groups its documents.
namespace Autodesk.Windows
{
    public enum DocumentGroupByItems
    {
        GroupByDate,
        GroupByType
    }
}
