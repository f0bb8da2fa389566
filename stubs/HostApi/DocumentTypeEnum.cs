// Stand-in for the CAD host's API: the kinds of document.
namespace Inventor
{
    public enum DocumentTypeEnum
    {
        kUnknownDocumentType = 12289,
        kPartDocumentObject = 12290,
        kAssemblyDocumentObject = 12291,
        kDrawingDocumentObject = 12292,
        kPresentationDocumentObject = 12293,
        kDesignElementDocumentObject = 12294,
    }
}
