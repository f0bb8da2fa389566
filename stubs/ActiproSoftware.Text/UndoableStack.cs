// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): a stack of undo steps that tells when it changes.
namespace ActiproSoftware.Text.Undo
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Holds before-and-after text pairs; raises StackChanged on each push, pop and clear of a
    /// non-empty stack.
    /// </summary>
    internal class UndoableStack : IUndoableStack
    {
        private readonly Stack<Tuple<string, string>> m_steps = new Stack<Tuple<string, string>>();

        public int Count => m_steps.Count;

        public event EventHandler StackChanged;

        internal void Push(Tuple<string, string> step)
        {
            m_steps.Push(step);
            StackChanged?.Invoke(this, EventArgs.Empty);
        }

        internal Tuple<string, string> Pop()
        {
            Tuple<string, string> step = m_steps.Pop();
            StackChanged?.Invoke(this, EventArgs.Empty);
            return step;
        }

        internal void Clear()
        {
            if (m_steps.Count == 0)
            {
                return;
            }
            m_steps.Clear();
            StackChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
