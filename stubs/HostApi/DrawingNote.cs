// Stand-in for the CAD host's API: a note on a drawing sheet, with its formatted text.
namespace Inventor
{
    public interface DrawingNote
    {
        string FormattedText { get; set; }
        ObjectTypeEnum Type { get; }
        string Text { get; }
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
