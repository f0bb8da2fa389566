namespace Autodesk.iLogic.Core.ForRuleCode
{
    using System.IO;
    using Inventor;

    /// <summary>
    /// ThisDoc in rule code: the rule's document, its file name and folder.
    /// </summary>
    public class RuleDocument
    {
        internal RuleDocument(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
        public string FileName => System.IO.Path.GetFileNameWithoutExtension(Document.FullFileName.Length > 0 ? Document.FullFileName : Document.DisplayName);
        public string Path => System.IO.Path.GetDirectoryName(Document.FullFileName) ?? string.Empty;
    }
}
