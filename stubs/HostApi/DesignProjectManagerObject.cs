// Stand-in for the CAD host's API: the design projects: one, "Default" (no project file, no library paths), active.
namespace Inventor
{
    public class DesignProjectManagerObject : DesignProjectManager
    {
        public DesignProject ActiveDesignProject { get; } = new DesignProjectObject("Default", "");
    }
}
