// Stand-in for the CAD host's API: a dimension text object, with the members that the callers read.
namespace Inventor
{
    public interface DimensionText
    {
        string Text { get; }
        Point2d Origin { get; }
        string FormattedText { get; }
        Color Color { get; }
        HorizontalTextAlignmentEnum HorizontalJustification { get; }
        VerticalTextAlignmentEnum VerticalJustification { get; }
        TextLineSpacingTypeEnum LineSpacingType { get; }
        double LineSpacing { get; }
        double WidthScale { get; }
    }
}
