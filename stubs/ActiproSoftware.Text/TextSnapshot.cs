// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): a snapshot: the text and its lines (ends \r\n, \n or \r).
namespace ActiproSoftware.Text.Implementation
{
    using System.Collections.Generic;

    public class TextSnapshot : ITextSnapshot
    {
        public TextSnapshot(string text)
        {
            Text = text ?? string.Empty;
            var lines = new List<ITextSnapshotLine>();
            int start = 0;
            for (int i = 0; i < Text.Length; i++)
            {
                if (Text[i] != '\r' && Text[i] != '\n')
                {
                    continue;
                }
                int terminator = Text[i] == '\r' && i + 1 < Text.Length && Text[i + 1] == '\n' ? 2 : 1;
                lines.Add(new TextSnapshotLine(this, lines.Count, start, i - start, terminator));
                i += terminator - 1;
                start = i + 1;
            }
            lines.Add(new TextSnapshotLine(this, lines.Count, start, Text.Length - start, 0));
            Lines = new TextSnapshotLineCollection(lines);
        }

        public string Text { get; }

        public bool HasContent => Text.Length > 0;

        public ITextSnapshotLineCollection Lines { get; }

        // The line and character of an offset.
        public TextPosition OffsetToPosition(int offset)
        {
            foreach (ITextSnapshotLine line in Lines)
            {
                if (offset <= line.StartOffset + line.Length)
                {
                    return new TextPosition(line.Index, System.Math.Max(offset - line.StartOffset, 0));
                }
            }
            ITextSnapshotLine last = Lines[Lines.Count - 1];
            return new TextPosition(last.Index, last.Length);
        }

        // The offset of a line and character, kept inside the text.
        public int PositionToOffset(TextPosition position)
        {
            ITextSnapshotLine line = Lines[System.Math.Min(System.Math.Max(position.Line, 0), Lines.Count - 1)];
            return line.StartOffset + System.Math.Min(System.Math.Max(position.Character, 0), line.Length);
        }
    }
}
