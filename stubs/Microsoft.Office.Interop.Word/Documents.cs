// Stand-in for the word processor's interop: the open documents; the last one added is the active one.
namespace Microsoft.Office.Interop.Word
{
    using System.Collections.Generic;

    public class Documents
    {
        private readonly List<Document> m_documents = new List<Document>();

        public int Count => m_documents.Count;

        internal Document Active => m_documents.Count == 0 ? null : m_documents[m_documents.Count - 1];

        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            var document = new Document(this);
            m_documents.Add(document);
            return document;
        }

        internal void Remove(Document document) => m_documents.Remove(document);
    }
}
