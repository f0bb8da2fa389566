// Stand-in for the CAD host's API: a dockable window of the host (its members are read late-bound).
namespace Inventor
{
    public interface DockableWindow
    {
    }
}
