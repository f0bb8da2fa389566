// Stand-in for the CAD host's API: the handler told before and after an application option (e.g. the theme) changes.
namespace Inventor
{
    public delegate void ApplicationEventsSink_OnApplicationOptionChangeEventHandler(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
