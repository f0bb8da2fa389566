// Stand-in for the CAD host's API: the handler of the application events event OnActivateView.
namespace Inventor
{
    public delegate void ApplicationEventsSink_OnActivateViewEventHandler(View ViewObject, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
