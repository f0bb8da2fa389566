// Stand-in for the CAD host's API: the handler of the modeling events event OnDelete.
namespace Inventor
{
    public delegate void ModelingEventsSink_OnDeleteEventHandler(_Document DocumentObject, object Entity, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
