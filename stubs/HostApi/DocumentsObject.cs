// Stand-in for the CAD host's API: the open documents, created empty or read from the stand-in's XML files.
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;

    public partial class DocumentsObject : Documents
    {
        private readonly ApplicationObject m_application;
        private readonly List<DocumentObject> m_documents = new List<DocumentObject>();
        private readonly Dictionary<DocumentTypeEnum, int> m_untitledCounts = new Dictionary<DocumentTypeEnum, int>();

        public DocumentsObject(ApplicationObject application)
        {
            m_application = application;
        }

        internal ApplicationObject Application => m_application;

        public int Count => m_documents.Count;

        /// <summary>An open document, from 1.</summary>
        public Document this[int Index] => m_documents[Index - 1];

        public Document Add(DocumentTypeEnum DocumentType, string TemplateFileName = "", bool CreateVisible = true)
        {
            m_untitledCounts.TryGetValue(DocumentType, out int count);
            m_untitledCounts[DocumentType] = ++count;
            string baseName = DocumentType.ToString().Substring(1).Replace("DocumentObject", "");
            bool fromTemplate = !string.IsNullOrEmpty(TemplateFileName) && System.IO.File.Exists(TemplateFileName);
            var document = fromTemplate ? DocumentObject.FromTemplate(this, Path.GetFullPath(TemplateFileName), baseName + count) : DocumentObject.Create(this, DocumentType, baseName + count);
            Track(document, CreateVisible);
            m_application.Events.NewDocument(document, EventTimingEnum.kAfter, fromTemplate ? Path.GetFullPath(TemplateFileName) : null);
            return document;
        }

        /// <summary>A document opened without a window is listed and not made active.</summary>
        public _Document Open(string FullDocumentName, bool OpenVisible = true)
        {
            string fullName = Path.GetFullPath(FullDocumentName);
            foreach (DocumentObject open in m_documents)
            {
                if (string.Equals(open.FullFileName, fullName, StringComparison.OrdinalIgnoreCase))
                {
                    return OpenVisible ? (_Document)Track(open) : open;
                }
            }
            var loaded = DocumentObject.Load(this, fullName);
            if (OpenVisible)
            {
                Track(loaded);
            }
            else
            {
                m_documents.Add(loaded);
            }
            // Only the kAfter open event is raised here, unlike the host, which also raises one
            // with kBefore before the document is opened.
            m_application.Events.OpenDocument(loaded, EventTimingEnum.kAfter);
            return loaded;
        }

        // The stand-in resolves no references, so the options change nothing; every open document is visible.
        public _Document OpenWithOptions(string FullDocumentName, NameValueMap Options, bool OpenVisible = true) => Open(FullDocumentName, OpenVisible);

        /// <summary>
        /// Documents opened without a window are listed here too, unlike the host, whose
        /// VisibleDocuments leaves them out.
        /// </summary>
        public IEnumerable VisibleDocuments => m_documents;

        public IEnumerator GetEnumerator() => m_documents.GetEnumerator();

        internal void Activated(DocumentObject document) => Track(document);

        /// <summary>An open document of that file, else the file opened as a reference (listed, not activated).</summary>
        internal Document FindOrOpenReferenced(string fullName)
        {
            foreach (DocumentObject open in m_documents)
            {
                if (string.Equals(open.FullFileName, Path.GetFullPath(fullName), StringComparison.OrdinalIgnoreCase))
                {
                    return open;
                }
            }
            var referenced = DocumentObject.Load(this, Path.GetFullPath(fullName));
            m_documents.Add(referenced);
            return referenced;
        }

        internal void Closed(DocumentObject document)
        {
            m_application.Events.CloseDocument(document, EventTimingEnum.kBefore);
            document.DocumentEventsObject.Close(EventTimingEnum.kBefore);
            m_documents.Remove(document);
            if (m_application.ActiveDocument == document)
            {
                m_application.ActiveDocument = m_documents.Count > 0 ? m_documents[m_documents.Count - 1] : null;
            }
            m_application.Events.CloseDocument(document, EventTimingEnum.kAfter);
            document.DocumentEventsObject.Close(EventTimingEnum.kAfter);
        }

        // A document made or opened invisibly is listed but not made active.
        private Document Track(DocumentObject document, bool visible = true)
        {
            if (!m_documents.Contains(document))
            {
                m_documents.Add(document);
            }
            if (visible)
            {
                m_application.ActiveDocument = document;
            }
            return document;
        }
    }
}
