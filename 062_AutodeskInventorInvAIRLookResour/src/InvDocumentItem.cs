// A recent document of the application menu: its file and the text shown (with or without the extension).
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvDocumentItem : Autodesk.Windows.DocumentItem
    {
        /// <summary>The model state (level of detail) the document was opened in.</summary>
        public string LODName { get; set; }

        public InvDocumentItem(string fullPath, bool displayExtension)
        {
            Id = fullPath;
            FullName = fullPath;
            Description = fullPath;
            Text = displayExtension ? System.IO.Path.GetFileName(fullPath) : System.IO.Path.GetFileNameWithoutExtension(fullPath);
        }
    }
}
