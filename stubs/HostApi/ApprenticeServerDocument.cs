// Stand-in for the CAD host's API: a document opened by the apprentice server, with its references and linked files.
namespace Inventor
{
    using System.Collections.Generic;

    public class ApprenticeServerDocument
    {
        private readonly ApprenticeServerComponent m_server;

        internal ApprenticeServerDocument(ApprenticeServerComponent server, DocumentObject document)
        {
            m_server = server;
            Document = document;
        }

        internal DocumentObject Document { get; }

        public string DisplayName => Document.DisplayName;
        public string FullFileName => Document.FullFileName;
        public DocumentTypeEnum DocumentType => Document.DocumentType;
        public PropertySets PropertySets => Document.PropertySets;
        public SoftwareVersion SoftwareVersionCreated => new SoftwareVersionObject(Document.CreatedVersion);
        public ReferencedOLEFileDescriptors ReferencedOLEFileDescriptors => new ReferencedOLEFileDescriptors(Document.LinkedFiles);

        /// <summary>Every document referenced directly or further down, each once, depth first.</summary>
        public ApprenticeServerDocuments AllReferencedDocuments
        {
            get
            {
                var all = new List<ApprenticeServerDocument>();
                var seen = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase) { FullFileName };
                Collect(this, all, seen);
                return new ApprenticeServerDocuments(all);
            }
        }

        public void Close() => Document.Close();

        private void Collect(ApprenticeServerDocument document, List<ApprenticeServerDocument> all, HashSet<string> seen)
        {
            foreach (string file in document.Document.ReferencedFiles)
            {
                if (seen.Add(file))
                {
                    ApprenticeServerDocument referenced = m_server.Open(file);
                    all.Add(referenced);
                    Collect(referenced, all, seen);
                }
            }
        }
    }
}
