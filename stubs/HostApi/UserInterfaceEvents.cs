// Stand-in for the CAD host's API: the events of the host's user interface.
namespace Inventor
{
    public interface UserInterfaceEvents
    {
        event UserInterfaceEventsSink_OnResetRibbonInterfaceEventHandler OnResetRibbonInterface;
        event UserInterfaceEventsSink_OnEnvironmentChangeEventHandler OnEnvironmentChange;
        event UserInterfaceEventsSink_OnResetCommandBarsEventHandler OnResetCommandBars;
        event UserInterfaceEventsSink_OnResetEnvironmentsEventHandler OnResetEnvironments;
    }
}
