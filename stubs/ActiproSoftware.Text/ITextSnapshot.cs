// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): the text of a document at one moment.
namespace ActiproSoftware.Text
{
    public interface ITextSnapshot
    {
        string Text { get; }

        bool HasContent { get; }

        ITextSnapshotLineCollection Lines { get; }
    }
}
