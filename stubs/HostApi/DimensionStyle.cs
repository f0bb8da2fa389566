// Stand-in for the CAD host's API: a drawing's dimension style.
namespace Inventor
{
    public interface DimensionStyle
    {
        string Name { get; }
        TextStyle TextStyle { get; }
        bool LinearHideExtensionLineOne { get; }
        bool LinearHideExtensionLineTwo { get; }
        bool LinearArrowsInside { get; }
        LinearPrecisionEnum LinearPrecision { get; }
        int ToleranceLinearPrecision { get; }
        DrawingStylesManager _Parent { get; }
    }
}
