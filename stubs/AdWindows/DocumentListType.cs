// Stand-in for the ribbon control library: which documents the application menu lists.
namespace Autodesk.Windows
{
    public enum DocumentListType
    {
        RecentDocs,
        OpenDocs
    }
}
