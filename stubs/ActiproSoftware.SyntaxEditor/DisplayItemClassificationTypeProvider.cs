// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): the classification types of the editor's own marks (search matches and scopes), registered with the ambient styles.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
    using ActiproSoftware.Text;
    using ActiproSoftware.Text.Implementation;
    using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting;
    using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting.Implementation;

    public class DisplayItemClassificationTypeProvider
    {
        public IClassificationType FindMatchHighlight { get; } = new ClassificationType("FindMatchHighlight", "Find Match Highlight");

        public IClassificationType FindScopeHighlight { get; } = new ClassificationType("FindScopeHighlight", "Find Scope Highlight");

        public void RegisterAll()
        {
            AmbientHighlightingStyleRegistry.Instance.Register(FindMatchHighlight, new HighlightingStyle(null));
            AmbientHighlightingStyleRegistry.Instance.Register(FindScopeHighlight, new HighlightingStyle(null));
        }
    }
}
