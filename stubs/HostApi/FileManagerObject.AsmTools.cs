// Stand-in for the CAD host's API: the file of a full document name (the name without its "<state>" part) and the
// default template of a kind of document (the stand-in makes documents without templates: only the name is given).
namespace Inventor
{
    public partial class FileManagerObject
    {
        public string GetFullFileName(string FullDocumentName, string LevelOfDetailRepresentation = "")
        {
            int state = FullDocumentName.IndexOf('<');
            return state < 0 ? FullDocumentName : FullDocumentName.Substring(0, state);
        }

        public string GetTemplateFile(DocumentTypeEnum DocumentType, SystemOfMeasureEnum SystemOfMeasure = SystemOfMeasureEnum.kDefaultSystemOfMeasure,
            DraftingStandardEnum DraftingStandard = DraftingStandardEnum.kDefault_DraftingStandard, object DocumentSubType = null) =>
            DocumentType == DocumentTypeEnum.kAssemblyDocumentObject ? "Standard.iam" : DocumentType == DocumentTypeEnum.kPartDocumentObject ? "Standard.ipt" : "Standard.idw";
    }
}
