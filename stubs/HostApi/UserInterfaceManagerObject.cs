// Stand-in for the CAD host's API: the host's user interface, in memory.
namespace Inventor
{
    public partial class UserInterfaceManagerObject : UserInterfaceManager
    {
        public Ribbons Ribbons { get; } = new RibbonsObject();
        public CommandControls FileBrowserControls { get; } = new CommandControlsObject();
        public DockableWindows DockableWindows { get; } = new DockableWindowsObject();
        public UserInterfaceEvents UserInterfaceEvents { get; } = new UserInterfaceEventsObject();
    }
}
