// Stand-in for the CAD host's API: a drawing welding symbol definition object, with the members that the callers read.
namespace Inventor
{
    public interface DrawingWeldingSymbolDefinition
    {
        string TailNote { get; }
        bool ClosedNoteTail { get; }
        bool AllAroundSymbol { get; }
        bool FieldWeldingSymbol { get; }
        IdentificationLinePlacementEnum IdentificationLinePlacement { get; }
        StaggerTypeEnum StaggerType { get; }
        bool SwapArrowAndSymbols { get; }
        bool UseSpacer { get; }
    }
}
