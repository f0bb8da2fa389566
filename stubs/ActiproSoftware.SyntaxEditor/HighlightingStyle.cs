// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): a highlighting style.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting.Implementation
{
    using System.Windows.Media;

    public class HighlightingStyle : IHighlightingStyle
    {
        public HighlightingStyle(Color? foreground)
            : this(foreground, null)
        {
        }

        public HighlightingStyle(Color? foreground, Color? background)
        {
            Foreground = foreground;
            Background = background;
        }

        public Color? Foreground { get; set; }

        public Color? Background { get; set; }

        public double FontSize { get; set; }

        public string FontFamilyName { get; set; }
    }
}
