// Stand-in for the CAD host's API: one view for each open document (every document the stand-in opens is shown).
namespace Inventor
{
    using System.Collections;
    using System.Linq;

    public class ViewsObject : Views
    {
        private readonly Documents m_documents;
        // The one document whose view this is, or null for every open document's.
        private readonly Document m_document;

        internal ViewsObject(Documents documents, Document document = null)
        {
            m_documents = documents;
            m_document = document;
        }

        public IEnumerator GetEnumerator() => Items.GetEnumerator();

        private System.Collections.Generic.List<View> Items =>
            (m_document != null ? new[] { m_document } : m_documents.Cast<Document>()).Select(d => (View)new ViewObject(d)).ToList();

        public int Count => Items.Count;
        public View this[int Index] => Items[Index - 1];
    }
}
