// Stand-in for the CAD host's API: the host is quitting.
namespace Inventor
{
    public delegate void ApplicationEventsSink_OnQuitEventHandler(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
