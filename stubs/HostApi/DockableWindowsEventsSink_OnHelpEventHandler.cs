// Stand-in for the CAD host's API: F1 on a dockable window.
namespace Inventor
{
    public delegate void DockableWindowsEventsSink_OnHelpEventHandler(DockableWindow DockableWindow, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
