// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): a line and a character in it, both from 0.
namespace ActiproSoftware.Text
{
    public struct TextPosition
    {
        public TextPosition(int line, int character)
        {
            Line = line;
            Character = character;
        }

        public int Line { get; }

        public int Character { get; }
    }
}
