// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): a change of a document's text: the snapshots before and after and the change.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    using System;
    using ActiproSoftware.Text;

    public class EditorSnapshotChangedEventArgs : EventArgs
    {
        public EditorSnapshotChangedEventArgs(ITextSnapshot oldSnapshot, ITextSnapshot newSnapshot, ITextChange textChange)
        {
            OldSnapshot = oldSnapshot;
            NewSnapshot = newSnapshot;
            TextChange = textChange;
        }

        public ITextSnapshot OldSnapshot { get; }

        public ITextSnapshot NewSnapshot { get; }

        public ITextChange TextChange { get; }
    }
}
