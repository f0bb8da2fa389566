namespace Autodesk.iLogic.Core.Security
{
    /// <summary>The template that a new (not yet saved) document was made from, with the id of its content when it was used.</summary>
    public class TemplateFileInfo
    {
        public TemplateFileInfo(string templateFileName, string contentId)
        {
            TemplateFileName = templateFileName;
            ContentId = contentId;
        }

        public string TemplateFileName { get; }
        public string ContentId { get; }
    }
}
