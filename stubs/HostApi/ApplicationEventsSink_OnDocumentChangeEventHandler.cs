// Stand-in for the CAD host's API: the handler told before and after a command changes a document.
namespace Inventor
{
    public delegate void ApplicationEventsSink_OnDocumentChangeEventHandler(_Document DocumentObject, EventTimingEnum BeforeOrAfter, CommandTypesEnum ReasonsForChange, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
}
