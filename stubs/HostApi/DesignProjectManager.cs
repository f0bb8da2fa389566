// Stand-in for the CAD host's API: a design project manager object, with the members that the callers read.
namespace Inventor
{
    public interface DesignProjectManager
    {
        DesignProject ActiveDesignProject { get; }
        DesignProjects DesignProjects { get; }
    }
}
