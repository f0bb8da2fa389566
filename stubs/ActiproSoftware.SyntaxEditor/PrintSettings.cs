// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): what printing the editor's document uses.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting;

    public class PrintSettings
    {
        public string DocumentTitle { get; set; }

        public bool IsWordWrapGlyphMarginVisible { get; set; } = true;

        public IHighlightingStyleRegistry HighlightingStyleRegistry { get; set; }
    }
}
