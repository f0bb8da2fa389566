// Stand-in for the CAD host's API: a document's selection, and the release of a document opened without a window.
namespace Inventor
{
    public partial class DocumentObject
    {
        public SelectSet SelectSet { get; } = new SelectSetObject();

        internal DocumentsObject Documents => m_documents;

        /// <summary>A document opened without a window and no longer used is closed; one that is active stays.</summary>
        public void ReleaseReference()
        {
            if (m_documents.Application.ActiveDocument != this)
            {
                m_documents.Closed(this);
            }
        }
    }
}
