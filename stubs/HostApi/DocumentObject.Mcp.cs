// Stand-in for the CAD host's API: what the MCP tools read of a document: its selection, the documents it
// references, an update; no browser panes, no sub type or interests.
namespace Inventor
{
    using System.Linq;

    public partial class DocumentObject
    {
        internal DocumentsObject Documents => m_documents;

        public BrowserPanes BrowserPanes => null;
        public DocumentInterests DocumentInterests => null;
        public string SubType => "";
        public ObjectTypeEnum Type => ObjectTypeEnum.kDocumentObject;
        public SelectSet SelectSet { get; } = new SelectSetObject();

        /// <summary>The open documents that this one references.</summary>
        public DocumentsEnumerator ReferencedDocuments => new DocumentListObject(
            m_documents.Cast<Document>().Where(d => d.FullFileName.Length > 0 && ReferencedFiles.Any(r => string.Equals(r, d.FullFileName, System.StringComparison.OrdinalIgnoreCase))));

        public void Update2(bool AcceptErrorsAndContinue = false) => Update();
    }
}
