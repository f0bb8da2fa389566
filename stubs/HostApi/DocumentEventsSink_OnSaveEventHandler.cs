// Stand-in for the CAD host's API: the handler of the document events event OnSave.
namespace Inventor
{
    public delegate void DocumentEventsSink_OnSaveEventHandler(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
