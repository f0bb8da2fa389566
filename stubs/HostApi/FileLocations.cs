// Stand-in for the CAD host's API: the active project's places: its file, workspace, libraries and workgroups, and the projects the host knows.
namespace Inventor
{
    public interface FileLocations
    {
        string FileLocationsFile { get; set; }
        string Workspace { get; }
        void ProjectFiles(out int FileCount, ref string[] FileNames);
        void Libraries(out int LibraryCount, ref string[] LibraryNames, ref string[] LibraryPaths);
        void Workgroups(out int WorkgroupCount, ref string[] WorkgroupNames, ref string[] WorkgroupPaths);
    }
}
