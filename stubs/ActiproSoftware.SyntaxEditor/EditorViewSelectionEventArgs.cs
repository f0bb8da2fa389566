// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): a change of a view's selection, with the caret's place.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    using System;
    using ActiproSoftware.Text;

    public class EditorViewSelectionEventArgs : EventArgs
    {
        public EditorViewSelectionEventArgs(IEditorView view)
        {
            View = view;
            CaretPosition = view.Selection.CaretPosition;
            CaretCharacterColumn = view.Selection.CaretCharacterColumn;
        }

        public IEditorView View { get; }

        public TextPosition CaretPosition { get; }

        public int CaretCharacterColumn { get; }
    }
}
