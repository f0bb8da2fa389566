// Stand-in for the CAD host's API: the handler told before and after a parameter of a document changes.
namespace Inventor
{
    public delegate void ModelingEventsSink_OnParameterChangeEventHandler(_Document DocumentObject, Parameter Parameter, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
