// Stand-in for the CAD host's API: a list of documents handed out (e.g. the documents that a document references).
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class DocumentListObject : DocumentsEnumerator
    {
        private readonly List<Document> m_documents;

        internal DocumentListObject(IEnumerable<Document> documents)
        {
            m_documents = documents.ToList();
        }

        public int Count => m_documents.Count;

        public IEnumerator GetEnumerator() => m_documents.GetEnumerator();
    }
}
