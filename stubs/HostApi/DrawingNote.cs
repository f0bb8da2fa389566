// Stand-in for the CAD host's API: a note on a drawing sheet, with its formatted text.
namespace Inventor
{
    public interface DrawingNote
    {
        string FormattedText { get; set; }
    }
}
