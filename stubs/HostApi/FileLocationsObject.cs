// Stand-in for the CAD host's API: the active project's folders; the project's workspace is the current folder.
namespace Inventor
{
    public class FileLocationsObject : FileLocations
    {
        public string Workspace => System.Environment.CurrentDirectory;
    }
}
