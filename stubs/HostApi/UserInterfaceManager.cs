// Stand-in for the CAD host's API: the host's user interface (ribbons, file menu, dockable windows).
namespace Inventor
{
    public interface UserInterfaceManager
    {
        Ribbons Ribbons { get; }
        CommandControls FileBrowserControls { get; }
        DockableWindows DockableWindows { get; }
        UserInterfaceEvents UserInterfaceEvents { get; }
        void DoEvents();
        Environment ActiveEnvironment { get; }
        CommandBars CommandBars { get; }
        Environments Environments { get; }
        bool SceneRedrawDisabled { get; set; }
        BalloonTips BalloonTips { get; }
    }
}
