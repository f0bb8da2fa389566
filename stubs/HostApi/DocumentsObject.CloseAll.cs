// Stand-in for the CAD host's API: closing the open documents without saving them.
namespace Inventor
{
    using System;
    using System.Linq;

    public partial class DocumentsObject
    {
        /// <summary>Closes every open document, or with UnreferencedOnly those that no other open document references.</summary>
        public void CloseAll(bool UnreferencedOnly = false)
        {
            foreach (DocumentObject document in m_documents.ToList())
            {
                bool referenced = m_documents.Any(other => other != document
                    && other.AllReferences.Contains(document.FullFileName, StringComparer.OrdinalIgnoreCase));
                if (!UnreferencedOnly || !referenced)
                {
                    document.Close(true);
                }
            }
        }
    }
}
