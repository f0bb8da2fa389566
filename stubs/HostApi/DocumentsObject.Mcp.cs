// Stand-in for the CAD host's API: closing all open documents (or those that no open document references).
namespace Inventor
{
    using System.Linq;

    public partial class DocumentsObject
    {
        /// <summary>Closes every open document, or only those that no other open document references.</summary>
        public void CloseAll(bool UnreferencedOnly = false)
        {
            foreach (DocumentObject document in m_documents.ToArray())
            {
                bool referenced = m_documents.Exists(d => d != document && d.ReferencedFiles.Any(r => string.Equals(r, document.FullFileName, System.StringComparison.OrdinalIgnoreCase)));
                if (!UnreferencedOnly || !referenced)
                {
                    document.Close(true);
                }
            }
        }
    }
}
