// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): the registry that editors use unless told otherwise.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting
{
    using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting.Implementation;

    public static class AmbientHighlightingStyleRegistry
    {
        public static IHighlightingStyleRegistry Instance { get; } = new HighlightingStyleRegistry { Description = "Ambient" };
    }
}
