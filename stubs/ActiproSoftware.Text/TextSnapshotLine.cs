// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): a line of a snapshot, found by its offsets.
namespace ActiproSoftware.Text.Implementation
{
    public class TextSnapshotLine : ITextSnapshotLine
    {
        private readonly TextSnapshot m_snapshot;
        private readonly int m_terminatorLength;

        internal TextSnapshotLine(TextSnapshot snapshot, int index, int startOffset, int length, int terminatorLength)
        {
            m_snapshot = snapshot;
            Index = index;
            StartOffset = startOffset;
            Length = length;
            m_terminatorLength = terminatorLength;
        }

        public int Index { get; }

        public int StartOffset { get; }

        public int Length { get; }

        public string Text => m_snapshot.Text.Substring(StartOffset, Length);

        public TextRange TextRange => new TextRange(StartOffset, StartOffset + Length);

        public TextRange TextRangeIncludingLineTerminator => new TextRange(StartOffset, StartOffset + Length + m_terminatorLength);
    }
}
