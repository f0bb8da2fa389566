// Stand-in for the CAD host's API: the handler told before and after a document closes.
namespace Inventor
{
    public delegate void ApplicationEventsSink_OnCloseDocumentEventHandler(_Document DocumentObject, string FullDocumentName, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
