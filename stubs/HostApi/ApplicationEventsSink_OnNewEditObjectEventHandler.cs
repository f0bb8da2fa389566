// Stand-in for the CAD host's API: the object being edited changes (e.g. into a component of an assembly and back).
namespace Inventor
{
    public delegate void ApplicationEventsSink_OnNewEditObjectEventHandler(object EditObject, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
