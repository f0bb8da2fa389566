// Stand-in for the word processor's interop: the formatting of text (true flags are -1, as the word processor has them).
namespace Microsoft.Office.Interop.Word
{
    public class Font
    {
        public string Name { get; set; } = "Times New Roman";
        public float Size { get; set; } = 12f;
        public int Bold { get; set; }
        public int Italic { get; set; }
        public WdUnderline Underline { get; set; }

        internal Font Copy() => (Font)MemberwiseClone();
    }
}
