// Stand-in for the CAD host's API: the host's main window changed its size.
namespace Inventor
{
    public delegate void ApplicationEventsSink_OnResizeApplicationWindowEventHandler(Application ApplicationObject, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
