// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): the steps that can be undone (or redone), and a change of them.
namespace ActiproSoftware.Text.Undo
{
    using System;

    public interface IUndoableStack
    {
        int Count { get; }

        event EventHandler StackChanged;
    }
}
