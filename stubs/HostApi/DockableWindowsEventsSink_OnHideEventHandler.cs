// Stand-in for the CAD host's API: a dockable window is hidden.
namespace Inventor
{
    public delegate void DockableWindowsEventsSink_OnHideEventHandler(DockableWindow DockableWindow, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
