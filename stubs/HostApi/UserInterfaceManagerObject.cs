// Stand-in for the CAD host's API: the host's user interface, in memory.
namespace Inventor
{
    public partial class UserInterfaceManagerObject : UserInterfaceManager
    {
        public Ribbons Ribbons { get; } = new RibbonsObject();
        public CommandControls FileBrowserControls { get; } = new CommandControlsObject();
        public DockableWindows DockableWindows { get; } = new DockableWindowsObject();
        public UserInterfaceEvents UserInterfaceEvents { get; } = new UserInterfaceEventsObject();
        // The host's message loop: the stand-in's is the WinForms one of the calling thread.
        public void DoEvents() => System.Windows.Forms.Application.DoEvents();
    }
}
