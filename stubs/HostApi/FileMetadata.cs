// Stand-in for the CAD host's API: the name of a file that the host offers to other add-ins before it makes it.
namespace Inventor
{
    public interface FileMetadata
    {
        string DisplayName { get; set; }
        string FullFileName { get; set; }
        string FileName { get; set; }
        object Document { get; set; }
    }
}
