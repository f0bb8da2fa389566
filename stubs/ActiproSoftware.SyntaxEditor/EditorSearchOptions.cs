// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): what a search looks for.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation
{
    public class EditorSearchOptions
    {
        public string FindText { get; set; }

        public string ReplaceText { get; set; }

        public bool SearchUp { get; set; }

        public bool MatchCase { get; set; }

        public bool MatchWholeWord { get; set; }
    }
}
