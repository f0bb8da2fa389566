// Stand-in for the CAD host's API: a sheet settings object, with the members that the callers read.
namespace Inventor
{
    public interface SheetSettings
    {
        string SheetLabel { get; set; }
        Color SheetColor { get; set; }
        Color SheetOutlineColor { get; set; }
        Color SheetEntityHighlightColor { get; set; }
        Color SheetEntitySelectionColor { get; set; }
    }
}
