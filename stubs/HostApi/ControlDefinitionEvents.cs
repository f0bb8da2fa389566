// Stand-in for the CAD host's API: the events of the host's control definitions.
namespace Inventor
{
    public interface ControlDefinitionEvents
    {
        event ControlDefinitionEventsSink_OnCommandInputsEventHandler OnCommandInputs;
    }
}
