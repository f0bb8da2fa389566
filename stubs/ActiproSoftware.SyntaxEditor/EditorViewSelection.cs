// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): the selection as two offsets in the current snapshot, shown in the text box; each change is reported by the editor.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    using System;
    using ActiproSoftware.Text;
    using ActiproSoftware.Text.Implementation;

    internal class EditorViewSelection : IEditorViewSelection
    {
        private readonly EditorView m_view;
        private int m_anchor;
        private int m_caret;

        internal EditorViewSelection(EditorView view)
        {
            m_view = view;
        }

        private TextSnapshot Snapshot => (TextSnapshot)m_view.CurrentSnapshot;

        public TextPosition CaretPosition
        {
            get => Snapshot.OffsetToPosition(Clamp(m_caret));
            set
            {
                int offset = Snapshot.PositionToOffset(value);
                Set(offset, offset);
            }
        }

        public int CaretCharacterColumn => CaretPosition.Character;

        public int StartOffset => Clamp(Math.Min(m_anchor, m_caret));

        public int EndOffset => Clamp(Math.Max(m_anchor, m_caret));

        public TextPosition StartPosition => Snapshot.OffsetToPosition(StartOffset);

        public TextPosition EndPosition => Snapshot.OffsetToPosition(EndOffset);

        public bool IsZeroLength => StartOffset == EndOffset;

        public void SelectRange(TextRange range) => Set(range.StartOffset, range.EndOffset);

        public void SelectRange(int startOffset, int length) => Set(startOffset, startOffset + length);

        public void SelectAll() => Set(0, Snapshot.Text.Length);

        public void MoveToLineStart()
        {
            int offset = Snapshot.Lines[CaretPosition.Line].StartOffset;
            Set(offset, offset);
        }

        public void MoveToDocumentEnd() => Set(Snapshot.Text.Length, Snapshot.Text.Length);

        internal void SetFromTextBox(int start, int length)
        {
            m_anchor = start;
            m_caret = start + length;
            m_view.SyntaxEditor.OnViewSelectionChanged(new EditorViewSelectionEventArgs(m_view));
        }

        private int Clamp(int offset) => Math.Min(Math.Max(offset, 0), Snapshot.Text.Length);

        private void Set(int anchor, int caret)
        {
            m_anchor = Clamp(anchor);
            m_caret = Clamp(caret);
            m_view.SyntaxEditor.Sync(() => m_view.SyntaxEditor.TextBox.Select(StartOffset, EndOffset - StartOffset));
            m_view.SyntaxEditor.OnViewSelectionChanged(new EditorViewSelectionEventArgs(m_view));
        }
    }
}
