// Stand-in for the CAD host's API: a design project: its file.
namespace Inventor
{
    public interface DesignProject
    {
        string FullFileName { get; }
    }
}
