// Stand-in for the CAD host's API: a linear general dimension of a drawing sheet.
namespace Inventor
{
    public interface LinearGeneralDimension
    {
        Sheet Parent { get; }
        DimensionTypeEnum DimensionType { get; }
        GeometryIntent IntentOne { get; }
        GeometryIntent IntentTwo { get; }
        GeometryIntent IntentThree { get; }
        object VirtualArcPosition { get; }
        DimensionText Text { get; }
        DimensionStyle Style { get; }
        Layer Layer { get; }
        bool ExtensionLineOneVisible { get; }
        bool ExtensionLineTwoVisible { get; }
        bool FirstArrowheadInside { get; }
        bool SecondArrowheadInside { get; }
        ArrowheadTypeEnum FirstArrowheadType { get; }
        ArrowheadTypeEnum SecondArrowheadType { get; }
        bool FullDimensionLine { get; }
        bool ShowLeader { get; }
        bool HideValue { get; }
        bool IsInspectionDimension { get; }
        void GetInspectionDimensionData(out InspectionDimensionShapeEnum Shape, out string AccuracyCharacteristics, out string DirectionNote);
        bool ModelValueOverridden { get; }
        double OverrideModelValue { get; }
        int Precision { get; }
        int TolerancePrecision { get; }
        object AlignmentGeometry { get; }
        bool ArrowheadsInside { get; }
        bool HideSecondArrowhead { get; }
    }
}
