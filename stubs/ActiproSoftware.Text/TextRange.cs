// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): a range of offsets in a snapshot.
namespace ActiproSoftware.Text
{
    public struct TextRange
    {
        public TextRange(int startOffset, int endOffset)
        {
            StartOffset = startOffset;
            EndOffset = endOffset;
        }

        public int StartOffset { get; }

        public int EndOffset { get; }

        public int Length => EndOffset - StartOffset;
    }
}
