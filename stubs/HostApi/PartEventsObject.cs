// Stand-in for the CAD host's API: the events of a part document (its bodies changed).
namespace Inventor
{
    public class PartEventsObject : PartEvents
    {
        public event PartEventsSink_OnSurfaceBodyChangedEventHandler OnSurfaceBodyChanged;

        public void SurfaceBodyChanged() => OnSurfaceBodyChanged?.Invoke(new NameValueMapObject(), EventTimingEnum.kAfter, out _);
    }
}
