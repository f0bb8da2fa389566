// Stand-in for the CAD host's API: what the MCP tools read of a drawing note: plain values.
namespace Inventor
{
    public partial class GeneralNoteObject
    {
        public string Text { get; set; }
        public Color Color { get; set; }
        public HorizontalTextAlignmentEnum HorizontalJustification { get; set; }
        public double LineSpacing { get; set; }
        public TextLineSpacingTypeEnum LineSpacingType { get; set; }
        public Point2d Position { get; set; }
        public VerticalTextAlignmentEnum StackedTextPosition { get; set; }
        public ObjectTypeEnum Type { get; set; }
        public VerticalTextAlignmentEnum VerticalJustification { get; set; }
        public double WidthScale { get; set; }
    }
}
