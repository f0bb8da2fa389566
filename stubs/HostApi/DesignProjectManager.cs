// Stand-in for the CAD host's API: the design projects.
namespace Inventor
{
    public interface DesignProjectManager
    {
        DesignProject ActiveDesignProject { get; }
        DesignProjects DesignProjects { get; }
    }
}
