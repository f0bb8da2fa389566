// Stand-in for the CAD host's API: the handler told before and after the active design project changes.
namespace Inventor
{
    public delegate void ApplicationEventsSink_OnActiveProjectChangedEventHandler(DesignProject ProjectObject, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
