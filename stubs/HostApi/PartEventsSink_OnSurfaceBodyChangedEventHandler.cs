// Stand-in for the CAD host's API: the handler of the part events event OnSurfaceBodyChanged.
namespace Inventor
{
    public delegate void PartEventsSink_OnSurfaceBodyChangedEventHandler(NameValueMap Context, EventTimingEnum BeforeOrAfter, out HandlingCodeEnum HandlingCode);
}
