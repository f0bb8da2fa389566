// Stand-in for the CAD host's API: a dockable window of the host that hosts an add-in's native window.
namespace Inventor
{
    public interface DockableWindow
    {
        string InternalName { get; }
        bool Visible { get; set; }
        int Width { get; set; }
        DockingStateEnum DockingState { get; set; }
        DockingStateEnum DisabledDockingStates { get; set; }
        bool IsCustomized { get; }
        bool ShowTitleBar { get; set; }
        bool ShowVisibilityCheckBox { get; set; }
        void AddChild(System.IntPtr HWND);
        void Clear();
        void SetMinimumSize(int Height, int Width);
        string Caption { get; set; }
        ControlDefinition VisibilityControl { get; }
        void Move(int Left, int Top, int Height, int Width);
        object Application { get; }
        string ClientId { get; }
        void Delete();
    }
}
