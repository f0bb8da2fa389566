// Stand-in for the CAD host's API: a fixed list of documents.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public class DocumentsEnumeratorObject : DocumentsEnumerator
    {
        private readonly List<Document> m_documents;

        internal DocumentsEnumeratorObject(IEnumerable<Document> documents)
        {
            m_documents = new List<Document>(documents);
        }

        public int Count => m_documents.Count;
        public Document this[int Index] => m_documents[Index - 1];
        public IEnumerator GetEnumerator() => m_documents.GetEnumerator();
    }
}
