// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): one line of a snapshot.
namespace ActiproSoftware.Text
{
    public interface ITextSnapshotLine
    {
        int Index { get; }

        string Text { get; }

        int StartOffset { get; }

        // Without the line terminator.
        int Length { get; }

        TextRange TextRange { get; }

        TextRange TextRangeIncludingLineTerminator { get; }
    }
}
