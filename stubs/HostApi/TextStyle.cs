// Stand-in for the CAD host's API: a drawing text style.
namespace Inventor
{
    public interface TextStyle
    {
        Color Color { get; }
        HorizontalTextAlignmentEnum HorizontalJustification { get; }
        VerticalTextAlignmentEnum VerticalJustification { get; }
        TextLineSpacingTypeEnum LineSpacingType { get; }
        double LineSpacing { get; }
        double WidthScale { get; }
    }
}
