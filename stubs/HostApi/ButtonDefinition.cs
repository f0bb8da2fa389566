// Stand-in for the CAD host's API: a button command; the host fires OnExecute when it is clicked.
namespace Inventor
{
    public interface ButtonDefinition : ControlDefinition
    {
        event ButtonDefinitionSink_OnExecuteEventHandler OnExecute;
    }
}
