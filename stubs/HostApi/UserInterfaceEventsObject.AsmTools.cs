// Stand-in for the CAD host's API: the events of environment changes and of resets of toolbars and environments
// (the stand-in's user interface is never reset and has one environment a document kind).
namespace Inventor
{
    public partial class UserInterfaceEventsObject
    {
        public event UserInterfaceEventsSink_OnEnvironmentChangeEventHandler OnEnvironmentChange;
        public event UserInterfaceEventsSink_OnResetCommandBarsEventHandler OnResetCommandBars;
        public event UserInterfaceEventsSink_OnResetEnvironmentsEventHandler OnResetEnvironments;
    }
}
