// Stand-in for the CAD host's API: the folders of the active project.
namespace Inventor
{
    public interface FileLocations
    {
        string Workspace { get; }
    }
}
