// Stand-in for the CAD host's API: the handler told before and after a document is opened.
namespace Inventor
{
    public delegate void ApplicationEventsSink_OnOpenDocumentEventHandler(_Document DocumentObject, string FullDocumentName, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
