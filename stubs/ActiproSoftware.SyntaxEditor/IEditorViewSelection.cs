// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): a view's selection: from an anchor to the caret.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    using ActiproSoftware.Text;

    public interface IEditorViewSelection
    {
        TextPosition CaretPosition { get; set; }

        int CaretCharacterColumn { get; }

        int StartOffset { get; }

        int EndOffset { get; }

        TextPosition StartPosition { get; }

        TextPosition EndPosition { get; }

        bool IsZeroLength { get; }

        void SelectRange(TextRange range);

        void SelectRange(int startOffset, int length);

        void SelectAll();

        void MoveToLineStart();

        void MoveToDocumentEnd();
    }
}
