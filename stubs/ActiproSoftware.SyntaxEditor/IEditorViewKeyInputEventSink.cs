// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): a language service that sees the keys pressed in a view first.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    using System.Windows.Input;

    public interface IEditorViewKeyInputEventSink
    {
        void NotifyKeyDown(IEditorView view, KeyEventArgs e);

        void NotifyKeyUp(IEditorView view, KeyEventArgs e);
    }
}
