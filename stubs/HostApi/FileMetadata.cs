// Stand-in for the CAD host's API: what the host's file access events tell of a file.
namespace Inventor
{
    public interface FileMetadata
    {
        object Document { get; set; }
        string DisplayName { get; set; }
        string FullFileName { get; set; }
    }
}
