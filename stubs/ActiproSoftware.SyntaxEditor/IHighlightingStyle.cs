// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): how one classification type is drawn.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting
{
    using System.Windows.Media;

    public interface IHighlightingStyle
    {
        Color? Foreground { get; set; }

        Color? Background { get; set; }

        double FontSize { get; set; }

        string FontFamilyName { get; set; }
    }
}
