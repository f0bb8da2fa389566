// Stand-in for the CAD host's API: the modelling events of the application's documents.
namespace Inventor
{
    public interface ModelingEvents
    {
        event ModelingEventsSink_OnParameterChangeEventHandler OnParameterChange;
        event ModelingEventsSink_OnDeleteEventHandler OnDelete;
    }
}
