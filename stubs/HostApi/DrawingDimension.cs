// Stand-in for the CAD host's API: a drawing dimension object, with the members that the callers read.
namespace Inventor
{
    public interface DrawingDimension
    {
        DimensionText Text { get; }
        ObjectTypeEnum Type { get; }
        bool HideValue { get; }
        double ModelValue { get; }
        double OverrideModelValue { get; }
        bool IsInspectionDimension { get; }
        bool ModelValueOverridden { get; }
        int Precision { get; }
        int TolerancePrecision { get; }
    }
}
