// Stand-in for the CAD host's API: a path of a design project.
namespace Inventor
{
    public interface ProjectPath
    {
        string Name { get; }
        string Path { get; }
    }
}
