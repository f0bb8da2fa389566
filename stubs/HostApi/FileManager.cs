// Stand-in for the CAD host's API: what a file on disk last had active.
namespace Inventor
{
    public interface FileManager
    {
        string GetLastActiveModelState(string FullFileName);
        string GetLastActiveDesignViewRepresentation(string FullFileName);
    }
}
