// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): undo and redo as the texts before and after each change; the owner applies the text it gets back.
namespace ActiproSoftware.Text.Undo
{
    using System;

    public class UndoHistory : IUndoHistory
    {
        private readonly UndoableStack m_undo = new UndoableStack();
        private readonly UndoableStack m_redo = new UndoableStack();
        private readonly Action<string, TextChangeType> m_apply;

        // apply sets the document's text without recording a step.
        public UndoHistory(Action<string, TextChangeType> apply)
        {
            m_apply = apply;
        }

        public bool CanUndo => m_undo.Count > 0;

        public bool CanRedo => m_redo.Count > 0;

        public IUndoableStack UndoStack => m_undo;

        public IUndoableStack RedoStack => m_redo;

        public void Record(string before, string after)
        {
            m_undo.Push(new Tuple<string, string>(before, after));
            m_redo.Clear();
        }

        public bool Undo()
        {
            if (!CanUndo)
            {
                return false;
            }
            Tuple<string, string> step = m_undo.Pop();
            m_redo.Push(step);
            m_apply(step.Item1, TextChangeTypes.Undo);
            return true;
        }

        public bool Redo()
        {
            if (!CanRedo)
            {
                return false;
            }
            Tuple<string, string> step = m_redo.Pop();
            m_undo.Push(step);
            m_apply(step.Item2, TextChangeTypes.Redo);
            return true;
        }

        public void Clear()
        {
            m_undo.Clear();
            m_redo.Clear();
        }
    }
}
