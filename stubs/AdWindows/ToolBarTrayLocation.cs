// Stand-in for the ribbon control library: the side of the window that a toolbar tray sits on.
namespace Autodesk.Windows.ToolBars
{
    public enum ToolBarTrayLocation
    {
        Left,
        Top,
        Right,
        Bottom
    }
}
