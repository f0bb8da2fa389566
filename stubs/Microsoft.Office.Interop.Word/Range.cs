// Stand-in for the word processor's interop: a stretch of a document's text, from Start to End (zero-based).
namespace Microsoft.Office.Interop.Word
{
    public class Range
    {
        private readonly Document m_document;

        internal Range(Document document, int start, int end)
        {
            m_document = document;
            Start = start;
            End = end;
        }

        public int Start { get; }
        public int End { get; }

        public string Text => m_document.Content.ToString(Start, End - Start);

        /// <summary>The formatting of the first character; setting it formats every character of the range.</summary>
        public Font Font
        {
            get => m_document.Fonts[Start].Copy();
            set
            {
                for (int k = Start; k < End; k++)
                {
                    m_document.Fonts[k] = value.Copy();
                }
            }
        }

        /// <summary>Removes the text; the document's closing paragraph mark stays.</summary>
        public int Delete(ref object Unit, ref object Count)
        {
            int end = System.Math.Min(End, m_document.Content.Length - 1);
            m_document.Content.Remove(Start, end - Start);
            m_document.Fonts.RemoveRange(Start, end - Start);
            return end - Start;
        }
    }
}
