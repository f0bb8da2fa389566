// Stand-in for the word processor's interop: a document in memory: its text, which always ends with the paragraph
// mark, and each character's formatting. The proofing dialog (CheckGrammar) shows the text on standard output and
// takes the user's corrected text (ApplicationClass.Proofreader); the texts it was given are kept in ApplicationClass.ProofedTexts.
namespace Microsoft.Office.Interop.Word
{
    using System.Collections.Generic;
    using System.Text;

    public class Document
    {
        private readonly Documents m_documents;

        internal Document(Documents documents)
        {
            m_documents = documents;
            Content.Append('\r');
            Fonts.Add(new Font());
        }

        internal StringBuilder Content { get; } = new StringBuilder();
        internal List<Font> Fonts { get; } = new List<Font>();

        public bool Saved { get; set; }

        public Characters Characters => new Characters(this);

        public Range Range(ref object Start, ref object End) =>
            new Range(this, Start is int start ? start : 0, End is int end ? end : Content.Length);

        /// <summary>The corrected text (a paragraph mark written \r; none or empty keeps the text) replaces the text, each
        /// character keeping the formatting at its place (an added one the last character's).</summary>
        public void CheckGrammar()
        {
            string shown = Content.ToString().TrimEnd('\r').Replace("\r", "\\r");
            ApplicationClass.ProofedTexts.Add(Content.ToString());
            System.Console.WriteLine("word processor: proofing \"" + shown + "\"");
            string corrected = ApplicationClass.Proofreader?.Invoke(shown);
            if (!string.IsNullOrWhiteSpace(corrected))
            {
                Content.Clear().Append(corrected.Replace("\\r", "\r")).Append('\r');
                while (Fonts.Count < Content.Length)
                {
                    Fonts.Insert(Fonts.Count - 1, Fonts[System.Math.Max(Fonts.Count - 2, 0)].Copy());
                }
                Fonts.RemoveRange(Content.Length - 1, Fonts.Count - Content.Length);
            }
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) => m_documents.Remove(this);
    }
}
