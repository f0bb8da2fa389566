// Stand-in for the CAD host's API: a project asset library object, with the members that the callers read.
namespace Inventor
{
    public interface ProjectAssetLibrary
    {
        string Name { get; }
    }
}
