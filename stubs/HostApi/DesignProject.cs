// Stand-in for the CAD host's API: a design project: its name, file and library paths.
namespace Inventor
{
    public interface DesignProject
    {
        string Name { get; }
        string FullFileName { get; }
        ProjectPaths LibraryPaths { get; }
    }
}
