// Stand-in for the CAD host's API: a assembly events object, with the members that the callers read.
namespace Inventor
{
    public interface AssemblyEvents
    {
        event AssemblyEventsSink_OnLoadStateChangeEventHandler OnLoadStateChange;
        event AssemblyEventsSink_OnNewOccurrenceEventHandler OnNewOccurrence;
    }
}
