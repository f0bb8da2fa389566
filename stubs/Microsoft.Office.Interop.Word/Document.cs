// Stand-in for the word processor's interop: a document in memory: its text, which always ends with the paragraph
// mark, and each character's formatting. The proofing dialog (CheckGrammar) shows the text on standard output and
// changes nothing; the texts it was given are kept in ApplicationClass.ProofedTexts.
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

        public void CheckGrammar()
        {
            ApplicationClass.ProofedTexts.Add(Content.ToString());
            System.Console.WriteLine("word processor: proofing \"" + Content.ToString().TrimEnd('\r').Replace("\r", "\\r") + "\"");
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) => m_documents.Remove(this);
    }
}
