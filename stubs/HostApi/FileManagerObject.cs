// Stand-in for the CAD host's API: file checks on the stand-in's XML files; they hold no model states or design
// views, so none was last active.
namespace Inventor
{
    public partial class FileManagerObject : FileManager
    {
        /// <summary>True when the file is a drawing that the host wrote (one of the stand-in's XML drawings).</summary>
        public bool IsInventorDWG(string FullFileName) =>
            (string)DocumentObject.ReadRoot(FullFileName)?.Attribute("type") == DocumentTypeEnum.kDrawingDocumentObject.ToString();

        public string GetLastActiveModelState(string FullFileName) => "";
        // The stand-in knows no family categories of the other CAD program.
        public string[] GetRevitFamilyCategories(bool Localized) => new string[0];
        public int[] GetRevitFamilyCategoryIds() => new int[0];
        public string GetLastActiveDesignViewRepresentation(string FullFileName) => "";
    }
}
