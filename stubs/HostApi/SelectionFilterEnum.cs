// Stand-in for the CAD host's API: what an interaction's selection may pick.
namespace Inventor
{
    public enum SelectionFilterEnum
    {
        kAssemblyFilter,
        kPartFilter,
        kAssemblyOccurrenceFilter,
        kAssemblyLeafOccurrenceFilter,
        kDrawingDefaultFilter,
        kDrawingCurveSegmentFilter,
        kDrawingDimensionFilter,
        kDrawingNoteFilter,
        kDrawingBalloonFilter,
        kDrawingCenterlineFilter,
        kDrawingCentermarkFilter,
    }
}
