// Stand-in for the CAD host's API: the handler of an assembly's new-occurrence event.
namespace Inventor
{
    public delegate void AssemblyEventsSink_OnNewOccurrenceEventHandler(_AssemblyDocument DocumentObject, ComponentOccurrence Occurrence, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
