// An open document window: its handle and names.
namespace Autodesk.Inventor.InvAIRLookContent.Doc
{
    public class MDIWindowInfo
    {
        public ulong hItem { get; set; }

        public string DisplayName { get; set; }

        public string FullPath { get; set; }

        public int WindowIndex { get; set; }

        public DocTypeEnum DocType { get; set; }
    }
}
