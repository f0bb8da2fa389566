/*
 * Maps a host document to the core's own smaller set of document kinds, keeping only part,
 * assembly and drawing apart and calling anything else unknown.
 */
namespace Autodesk.iLogic.Core.InventorEvents
{
    /// <summary>
    /// The kinds of document that the core tells apart.
    /// </summary>
    public enum InventorDocType
    {
        kUnknownDocument,
        kPartDocument,
        kAssemblyDocument,
        kDrawingDocument,
    }

    internal static class InventorDocTypeUtil
    {
        /// <summary>
        /// A null doc makes the switched value null, which matches no case and falls to the
        /// default, kUnknownDocument, as does any other host type, such as a presentation.
        /// </summary>
        internal static InventorDocType FromDocument(Inventor.Document doc)
        {
            switch (doc?.DocumentType)
            {
                case Inventor.DocumentTypeEnum.kPartDocumentObject: return InventorDocType.kPartDocument;
                case Inventor.DocumentTypeEnum.kAssemblyDocumentObject: return InventorDocType.kAssemblyDocument;
                case Inventor.DocumentTypeEnum.kDrawingDocumentObject: return InventorDocType.kDrawingDocument;
                default: return InventorDocType.kUnknownDocument;
            }
        }
    }
}
