// Stand-in for the CAD host's API: the handler of the dockable windows events event OnShow.
namespace Inventor
{
    public delegate void DockableWindowsEventsSink_OnShowEventHandler(DockableWindow DockableWindow, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
