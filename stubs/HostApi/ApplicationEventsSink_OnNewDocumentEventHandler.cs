// Stand-in for the CAD host's API: the handler told before and after a document is made.
namespace Inventor
{
    public delegate void ApplicationEventsSink_OnNewDocumentEventHandler(_Document DocumentObject, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
