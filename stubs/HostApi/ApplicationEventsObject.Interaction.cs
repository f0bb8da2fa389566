// Stand-in for the CAD host's API: the change of the active design project (the stand-in has one project, so it never
// changes).
namespace Inventor
{
    public partial class ApplicationEventsObject
    {
        public event ApplicationEventsSink_OnActiveProjectChangedEventHandler OnActiveProjectChanged;
    }
}
