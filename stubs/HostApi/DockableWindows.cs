// Stand-in for the CAD host's API: the dockable windows of the host.
namespace Inventor
{
    public interface DockableWindows : System.Collections.IEnumerable
    {
        int Count { get; }
        DockableWindowsEvents Events { get; }
        DockableWindow Add(string ClientId, string InternalName, string Title);
    }
}
