// Stand-in for the CAD host's API: a document's kind of object, browser panes and views; where a file is
// used below it; a reference taken out (an assembly's occurrences keep its references).
namespace Inventor
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public partial class DocumentObject
    {
        private BrowserPanesObject m_browserPanes;

        public ObjectTypeEnum Type =>
            DocumentType == DocumentTypeEnum.kAssemblyDocumentObject ? ObjectTypeEnum.kAssemblyDocumentObject
            : DocumentType == DocumentTypeEnum.kPartDocumentObject ? ObjectTypeEnum.kPartDocumentObject
            : DocumentType == DocumentTypeEnum.kDrawingDocumentObject ? ObjectTypeEnum.kDrawingDocumentObject
            : ObjectTypeEnum.kDocumentObject;

        public BrowserPanes BrowserPanes => m_browserPanes ?? (m_browserPanes = new BrowserPanesObject(this));
        public Views Views => new ViewsObject(new[] { this });

        // The stand-in has no model states in document names: the full document name is the file's.
        public string FullDocumentName => FullFileName;

        public void Save2(bool SaveDependents = true, object DocumentsToSave = null) => Save();

        /// <summary>This document and the documents below it that reference the file (each once).</summary>
        public DocumentsEnumerator FindWhereUsed(string FullFileName)
        {
            string file = Path.GetFullPath(FullFileName);
            var users = new List<Document>();
            var seen = new HashSet<DocumentObject>();
            var pending = new Queue<DocumentObject>(new[] { this });
            while (pending.Count > 0)
            {
                DocumentObject document = pending.Dequeue();
                if (!seen.Add(document))
                {
                    continue;
                }
                if (document.m_referencedFiles.Any(r => string.Equals(r, file, System.StringComparison.OrdinalIgnoreCase)))
                {
                    users.Add(document);
                }
                foreach (Document referenced in document.ReferencedDocuments)
                {
                    pending.Enqueue((DocumentObject)referenced);
                }
            }
            return new DocumentsEnumeratorObject(users);
        }

        internal ApplicationObject Application => m_documents.Application;

        /// <summary>The document of a file that this one references: open already, else opened (not made active).</summary>
        internal Document Referenced(string fullName) => m_documents.FindOrOpenReferenced(fullName);

        internal void RemoveReference(string fullName) => m_referencedFiles.Remove(fullName);
    }
}
