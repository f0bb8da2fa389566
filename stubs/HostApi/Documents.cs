// Stand-in for the CAD host's API: the open documents.
namespace Inventor
{
    public interface Documents : System.Collections.IEnumerable
    {
        int Count { get; }
        Document this[int Index] { get; }
        Document Add(DocumentTypeEnum DocumentType, string TemplateFileName = "", bool CreateVisible = true);
        _Document Open(string FullDocumentName, bool OpenVisible = true);
        _Document OpenWithOptions(string FullDocumentName, NameValueMap Options, bool OpenVisible = true);
        System.Collections.IEnumerable VisibleDocuments { get; }
        void CloseAll(bool UnreferencedOnly = false);
    }
}
