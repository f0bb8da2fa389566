// Stand-in for the word processor's interop: the characters of a document, one-based, the closing paragraph mark
// included.
namespace Microsoft.Office.Interop.Word
{
    public class Characters
    {
        private readonly Document m_document;

        internal Characters(Document document)
        {
            m_document = document;
        }

        public int Count => m_document.Content.Length;

        public Range this[int Index] => new Range(m_document, Index - 1, Index);
    }
}
