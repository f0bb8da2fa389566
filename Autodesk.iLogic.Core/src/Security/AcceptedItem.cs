namespace Autodesk.iLogic.Core.Security
{
    /// <summary>A row of a list of accepted items (a project, a folder, a file): its path and the file that keeps its hash.</summary>
    public class AcceptedItem
    {
        public string Path { get; set; }
        public string ReferenceFilePath { get; set; }
    }
}
