// Stand-in for the CAD host's API: a text box of a sketch with its formatted text.
namespace Inventor
{
    public interface TextBox
    {
        string FormattedText { get; }
        ObjectTypeEnum Type { get; }
        string Text { get; }
        ContainingSketchBlock ContainingSketchBlock { get; }
        Style Style { get; }
    }
}
