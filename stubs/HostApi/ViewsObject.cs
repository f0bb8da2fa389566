// Stand-in for the CAD host's API: one view for each open document (every document the stand-in opens is shown).
namespace Inventor
{
    using System.Collections;
    using System.Linq;

    public class ViewsObject : Views
    {
        private readonly Documents m_documents;

        internal ViewsObject(Documents documents)
        {
            m_documents = documents;
        }

        public IEnumerator GetEnumerator() => m_documents.Cast<Document>().Select(d => (View)new ViewObject(d)).GetEnumerator();
    }
}
