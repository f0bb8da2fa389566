// Stand-in for the CAD host's API: the handler of the application events event OnDocumentChange.
namespace Inventor
{
    public delegate void ApplicationEventsSink_OnDocumentChangeEventHandler(_Document DocumentObject, EventTimingEnum BeforeOrAfter, CommandTypesEnum ReasonsForChange, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
