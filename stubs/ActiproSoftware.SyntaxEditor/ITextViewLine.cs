// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): a line as a view shows it.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    using ActiproSoftware.Text;

    public interface ITextViewLine
    {
        IEditorView View { get; }

        ITextSnapshotLine SnapshotLine { get; }

        bool IsLastLine { get; }

        bool IsPureWhitespace { get; }
    }
}
