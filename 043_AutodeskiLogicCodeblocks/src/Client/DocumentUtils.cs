/*
 * Maps an Inventor document to bit flags that BuildPanelUrl sends as docType. A part is 1, an
 * assembly 2, a drawing 4 and anything else 0. A part whose SubType matches the sheet metal
 * identifier gains 64, so a sheet metal part yields 65.
 */
using Inventor;

namespace Autodesk.iLogic.Codeblocks.Client
{
    class DocumentUtils
    {
        internal static int ExtendedDocumentType(Document doc)
        {
            DocumentTypeEnum currentDocType = doc.DocumentType;
            int extDocType = 0; // Unknown
            switch (currentDocType)
            {
                case DocumentTypeEnum.kPartDocumentObject:
                    extDocType = 1; // Part
                    if (doc.SubType == "{9C464203-9BAE-11D3-8BAD-0060B0CE6BB4}") // Sheet metal part
                    {
                        extDocType |= 64; // SheetMetal
                    }
                    break;
                case DocumentTypeEnum.kAssemblyDocumentObject:
                    extDocType = 2; // Assembly
                    break;
                case DocumentTypeEnum.kDrawingDocumentObject:
                    extDocType = 4; // Drawing
                    break;
            }
            return extDocType;
        }
    }
}
