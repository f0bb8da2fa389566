// Stand-in for the CAD host's API: a hole table object, with the members that the callers read.
namespace Inventor
{
    public interface HoleTable
    {
        string Title { get; }
        ObjectTypeEnum Type { get; }
        HoleTableTypeEnum HoleTableType { get; }
        bool ShowTitle { get; }
        bool ArrangeByPosition { get; }
        bool GroupHoleTypes { get; }
        bool SequentialNumbering { get; }
        bool IncludeHoleFeatures { get; }
        bool IncludeDrilledHoleFeatures { get; }
        bool IncludeThreadedHoleFeatures { get; }
        bool IncludeCounterBoreHoleFeatures { get; }
        bool IncludeCounterSinkHoleFeatures { get; }
        bool IncludeCircularCuts { get; }
        bool IncludeCentermarks { get; }
        HoleTableRows HoleTableRows { get; }
        HoleTableColumns HoleTableColumns { get; }
    }
}
