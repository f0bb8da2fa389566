// Stand-in for the CAD host's API: a revision table object, with the members that the callers read.
namespace Inventor
{
    public interface RevisionTable
    {
        string Title { get; }
        ObjectTypeEnum Type { get; }
        bool ShowTitle { get; }
        int MaximumRows { get; }
        int NumberOfSections { get; }
        bool IsSheetScope { get; }
        bool WrapAutomatically { get; }
        RevisionTableRows RevisionTableRows { get; }
        RevisionTableColumns RevisionTableColumns { get; }
    }
}
