// Stand-in for the CAD host's API: what the MCP tools read and change of DocumentObject.
namespace Inventor
{
    public partial class DocumentObject
    {
        public BrowserPanes BrowserPanes { get; set; }
        public DocumentInterests DocumentInterests { get; set; }
        public DocumentsEnumerator ReferencedDocuments { get; set; } = EmptyCollection.Instance;
        public SelectSet SelectSet { get; set; }
        public string SubType { get; set; }
        public ObjectTypeEnum Type { get; set; }
        public void Update2(bool AcceptErrorsAndContinue) => throw new System.NotSupportedException("Update2: the host stand-in does not do this.");
    }
}
