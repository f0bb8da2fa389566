// Stand-in for the CAD host's API: a drawing note object, with the members that the callers read.
namespace Inventor
{
    public interface DrawingNote
    {
        ObjectTypeEnum Type { get; }
        string Text { get; }
        string FormattedText { get; }
        Color Color { get; }
        HorizontalTextAlignmentEnum HorizontalJustification { get; }
        double LineSpacing { get; }
        TextLineSpacingTypeEnum LineSpacingType { get; }
        Point2d Position { get; }
        VerticalTextAlignmentEnum StackedTextPosition { get; }
        VerticalTextAlignmentEnum VerticalJustification { get; }
        double WidthScale { get; }
    }
}
