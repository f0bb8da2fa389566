// Stand-in for the CAD host's API: a text box, kept in the drawing's XML as its formatted text.
namespace Inventor
{
    public partial class TextBoxObject : TextBox
    {
        public TextBoxObject(string formattedText)
        {
            FormattedText = formattedText;
        }

        public string FormattedText { get; }
    }
}
