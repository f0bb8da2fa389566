// Stand-in for the CAD host's API: a parts list object, with the members that the callers read.
namespace Inventor
{
    public interface PartsList
    {
        string Title { get; }
        ObjectTypeEnum Type { get; }
        PartsListLevelEnum Level { get; }
        NumberingSchemeEnum NumberingScheme { get; }
        bool ShowTitle { get; }
        int MaximumRows { get; }
        int NumberOfSections { get; }
        bool HideZeroQuantityRows { get; }
        bool WrapAutomatically { get; }
        TableDirectionEnum TableDirection { get; }
        PartsListRows PartsListRows { get; }
        PartsListColumns PartsListColumns { get; }
    }
}
