// Stand-in for the CAD host's API: the event of a reset of the environments (the stand-in's environments are never
// reset).
namespace Inventor
{
    public partial class UserInterfaceEventsObject
    {
        public event UserInterfaceEventsSink_OnResetEnvironmentsEventHandler OnResetEnvironments;
    }
}
