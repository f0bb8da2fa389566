// Stand-in for the CAD host's API: file checks without opening a document.
namespace Inventor
{
    public interface FileManager
    {
        bool IsInventorDWG(string FullFileName);
        string[] GetRevitFamilyCategories(bool Localized);
        int[] GetRevitFamilyCategoryIds();
        string GetLastActiveModelState(string FullFileName);
        string GetLastActiveDesignViewRepresentation(string FullFileName);
        string GetFullFileName(string FullDocumentName, string LevelOfDetailRepresentation = "");
        string GetTemplateFile(DocumentTypeEnum DocumentType, SystemOfMeasureEnum SystemOfMeasure = SystemOfMeasureEnum.kDefaultSystemOfMeasure, DraftingStandardEnum DraftingStandard = DraftingStandardEnum.kDefault_DraftingStandard, object DocumentSubType = null);
    }
}
