// Stand-in for the CAD host's API: a document stops being the active one.
namespace Inventor
{
    public delegate void ApplicationEventsSink_OnDeactivateDocumentEventHandler(_Document DocumentObject, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
