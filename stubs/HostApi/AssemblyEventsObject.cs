// Stand-in for the CAD host's API: the assembly events; an occurrence placed through the API is announced after it
// is added.
namespace Inventor
{
    public class AssemblyEventsObject : AssemblyEvents
    {
        public event AssemblyEventsSink_OnNewOccurrenceEventHandler OnNewOccurrence;

        internal void NewOccurrence(_AssemblyDocument document, ComponentOccurrence occurrence) =>
            OnNewOccurrence?.Invoke(document, occurrence, EventTimingEnum.kAfter, null, out _);
    }
}
