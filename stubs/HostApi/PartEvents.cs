// Stand-in for the CAD host's API: the events of a part document.
namespace Inventor
{
    public interface PartEvents
    {
        event PartEventsSink_OnSurfaceBodyChangedEventHandler OnSurfaceBodyChanged;
    }
}
