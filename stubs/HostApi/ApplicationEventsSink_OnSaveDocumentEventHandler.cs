// Stand-in for the CAD host's API: the handler told before and after a document is saved.
namespace Inventor
{
    public delegate void ApplicationEventsSink_OnSaveDocumentEventHandler(_Document DocumentObject, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
