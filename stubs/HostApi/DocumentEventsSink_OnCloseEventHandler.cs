// Stand-in for the CAD host's API: the handler of the document events event OnClose.
namespace Inventor
{
    public delegate void DocumentEventsSink_OnCloseEventHandler(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
