// Stand-in for the CAD host's API: a custom table object, with the members that the callers read.
namespace Inventor
{
    public interface CustomTable
    {
        ObjectTypeEnum Type { get; }
        string Title { get; }
        bool ShowTitle { get; }
        int MaximumRows { get; }
        int NumberOfSections { get; }
        TableSourceTypeEnum TableSource { get; }
        bool WrapAutomatically { get; }
        Rows Rows { get; }
        Columns Columns { get; }
    }
}
