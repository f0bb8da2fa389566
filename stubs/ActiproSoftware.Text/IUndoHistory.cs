// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): a document's undo and redo steps.
namespace ActiproSoftware.Text.Undo
{
    public interface IUndoHistory
    {
        bool CanUndo { get; }

        bool CanRedo { get; }

        IUndoableStack UndoStack { get; }

        IUndoableStack RedoStack { get; }

        bool Undo();

        bool Redo();

        void Clear();
    }
}
