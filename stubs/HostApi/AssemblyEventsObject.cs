// Stand-in for the CAD host's API: the events of assemblies (every assembly here is loaded fully: the load state
// never changes).
namespace Inventor
{
    public class AssemblyEventsObject : AssemblyEvents
    {
        public event AssemblyEventsSink_OnLoadStateChangeEventHandler OnLoadStateChange;
        public event AssemblyEventsSink_OnNewOccurrenceEventHandler OnNewOccurrence;
    }
}
