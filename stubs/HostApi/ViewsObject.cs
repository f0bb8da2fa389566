// Stand-in for the CAD host's API: one view for each open document (every document the stand-in opens is shown).
namespace Inventor
{
    using System.Collections;
    using System.Linq;

    public partial class ViewsObject : Views
    {
        private readonly System.Collections.IEnumerable m_documents;

        internal ViewsObject(System.Collections.IEnumerable documents)
        {
            m_documents = documents;
        }

        public IEnumerator GetEnumerator() => m_documents.Cast<Document>().Select(d => (View)new ViewObject(d)).GetEnumerator();
    }
}
