// Stand-in for the CAD host's API: where a dockable window docks (flags: a set of states).
namespace Inventor
{
    [System.Flags]
    public enum DockingStateEnum
    {
        kFloat = 1,
        kDockLeft = 2,
        kDockRight = 4,
        kDockTop = 8,
        kDockBottom = 16,
    }
}
