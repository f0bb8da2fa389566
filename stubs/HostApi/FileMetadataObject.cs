// Stand-in for the CAD host's API: what a file is to be called, given to the host's commands with its document.
namespace Inventor
{
    public class FileMetadataObject : FileMetadata
    {
        public object Document { get; set; }
        public string DisplayName { get; set; } = "";
        public string FullFileName { get; set; } = "";
    }
}
